/*
 * Moves a unit in a straight line from where it stands to a target position over a set time, after
 * an initial delay, then starts the unit's behaviour tree and finishes. OnExecute records the
 * start position and copies the delay and move time into countdowns. OnUpdate first runs down the
 * delay, then runs down the move time and places the unit each frame. If the unit has no
 * BehaviourTreeOwner, the task ends at once. If the unit is gone or dead, the task stops early and
 * starts the tree when one was found.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using NodeCanvas.BehaviourTrees;

namespace TELRATO
{
    [Category("★ TELRATO GamePlay")]
    public class AITakeOff : ActionTask
    {
        public  BBParameter<GameObject> _unitObj;
        public BBParameter<float> _fDelay;
        public  BBParameter<Vector3> _vTargetPosision;
        public BBParameter<float> _fMoveTime;
        /// <summary>
        /// Start position recorded in OnExecute; the move interpolates between it and the target.
        /// </summary>
        Vector3 _vOriPos = new Vector3();
        /// <summary>
        /// Remaining move time, counted down from _fMoveTime.value.
        /// </summary>
        float _fTime = 0f;
        float _fDelayTime = 0f;
        BehaviourTreeOwner _behaviourTreeOwner;
        protected override void OnExecute()
        {
            if (_unitObj != null && _unitObj.value != null)
            {
                _behaviourTreeOwner = _unitObj.value.GetComponent<BehaviourTreeOwner>(); // unit의 BehaviourTreeOwner 얻어 나중에 사용합니다.
                if (_behaviourTreeOwner != null)
                {
                    _vOriPos = _unitObj.value.transform.position;
                    _fTime = _fMoveTime.value;
                    _fDelayTime = _fDelay.value;
                }//if(_behaviourTreeOwner != null)
                else
                {
                    EndAction();
                }
            }//if(_unitObj != null)
        }//OnExecute()
        protected override void OnUpdate()
        {
            if (_unitObj.value != null && 
                _unitObj.value.GetComponent<Unit>().death == false)
            {
                // The delay is clamped at 0 and the move starts only on the next frame, so the
                // unit does not move in the frame the delay runs out.
                if(_fDelayTime > 0f)
                {
                    _fDelayTime -= Time.deltaTime;
                    if(_fDelayTime < 0f)
                    {
                        _fDelayTime = 0f;
                    }
                }
                else
                {
                    _fTime -= Time.deltaTime;

                    // Clamping to exactly 0 lets the == 0f check below detect the end of the move.
                    if (_fTime < 0f)
                    {
                        _fTime = 0f;
                    }

                    Vector3 direction   = _vOriPos - _vTargetPosision.value;
                    float distance      = direction.magnitude;
                    direction.Normalize();
                    // Fraction of the move still remaining: 1 keeps the unit at _vOriPos and 0
                    // puts it on the target. Example: with a move time of 2, after 0.5 s _fTime is
                    // 1.5 and the fraction is 0.75, so the unit is 75% of the distance back from
                    // the target, a quarter of the way along.
                    float time          = (float)_fTime / _fMoveTime.value;
                    Vector3 position    = _vTargetPosision.value + (direction * (distance * time));
                    _unitObj.value.transform.position = position;
                    if (_fTime == 0f)
                    {
                        _behaviourTreeOwner.StartBehaviour();
                        EndAction();
                    }
                } //if(_fDelayTime > 0f)
            }
            else
            {
                // When the unit is gone or dead, the tree is still started if an owner was found,
                // and the task then finishes.
                if (_behaviourTreeOwner != null)
                {
                    _behaviourTreeOwner.StartBehaviour();
                }
                EndAction();
            }
        }//OnUpdate()
    }//public class AITakeOff : ActionTask
}//namespace TELRATO
