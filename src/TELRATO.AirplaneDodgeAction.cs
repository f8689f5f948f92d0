/*
 * Makes an aircraft agent dodge in two phases. After a random prewarm delay it picks a point to
 * its left or right, angled slightly forward, and sends the agent there. While it moves, the mesh
 * rolls in step with the distance still left. Settings come from the agent's current perform
 * action when that is a PerformDodgeProp, and from its default dodge properties otherwise. OnStop
 * calls DoneAction, clears the dodge target and restores forward movement.
 */
using TELRATO.AI;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace TELRATO
{
    [Category("★ TELRATO AI Actions")]
    public class AirplaneDodgeAction : ActionTask<AIAgent>
    {
        private PerformDodgeProp _performAction;

        private enum EDodgeState
        {
            None = 0,
            ePrewarm,
            eDodge,
        };

        private float _prewarmTimer;
        private float _elapsedTime;
        private Vector3 _targetPos = Vector3.zero;
        private EDodgeState _State;
        private Vector3 _startPos = Vector3.zero;
        private Transform _meshObject;
        private int _RotationDir = 1;
        private Transform _Projectile;
        private float _totalDistance;

        protected override void OnExecute()
        {
            base.OnExecute();

            // If performAction is null or holds another type, the fallback to
            // PerformDodgeProperties is used.
            _performAction = agent.performAction as PerformDodgeProp;
            if (_performAction == null)
            {
                _performAction = agent.PerformDodgeProperties;
            }


            agent.canStartAction = false;

            // The delay is drawn once per execution between the configured min and max, and the
            // elapsed time is reset below so the count starts from zero.
            _prewarmTimer = Random.Range(_performAction.PrewarmTimeMin, _performAction.PrewarmTimeMax);
            _State = EDodgeState.ePrewarm;

            agent.MoveDirection = EMoveDirection.eRight;

            _meshObject = Utility.SearchHierarchyForTransform(agent.transform, "meshObject");

            _Projectile = _performAction.Target;

            _elapsedTime = 0.0f;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            switch (_State)
            {
                case EDodgeState.ePrewarm:
                    UpdatePrewarm();
                    break;
                case EDodgeState.eDodge:
                    UpdateDodge();
                    break;
            }

        }

        private Vector3 ComputeDirection()
        {
            Vector3 Direction = Vector3.forward;
            int Mode = Random.Range(0, 2);
            if (Mode == 0)
            {
                Direction = -agent.transform.right;
            }
            else
            {
                Direction = agent.transform.right;
            }

            // Half of forward is added to a unit side vector, giving a length of about 1.118 about
            // 26.6 degrees forward of sideways, so a DodgeDistance of 10 puts the target about
            // 11.18 units away.
            Direction += agent.transform.forward * 0.5f;

            return Direction;
        }

        private void UpdatePrewarm()
        {
            _elapsedTime += Time.deltaTime;
            if (_elapsedTime >= _prewarmTimer)
            {
                // 수행시간이 지나면 회피 한다.
                _State = EDodgeState.eDodge;

                // bank 설정.
                _startPos = agent.transform.position;

                Vector3 Direction = ComputeDirection();
                _targetPos = _startPos + Direction * _performAction.DodgeDistance;

                _totalDistance = Vector3.Distance(_startPos, _targetPos);

                // Cross(forward, right) points up in Unity's left-handed frame, so a right dodge
                // rolls with +1 and a left dodge with -1.
                Vector3 Cross = Vector3.Cross(agent.transform.forward, Direction);
                if (Cross.y > 0)
                {
                    _RotationDir = 1;
                }
                else
                {
                    _RotationDir = -1;
                }

                // A move that cannot start ends the action, even though the state has already
                // switched to dodge.
                if (!agent.MoveTo(_targetPos, null, false))
                {
                    // 이동 실패
                    EndAction();
                }
            }
        }

        private void UpdateDodge()
        {
            PlayRollMotion();

            if (agent.IsReachedTargetPos())
            {
                EndAction();
            }
        }

        private void PlayRollMotion()
        {
            if (_meshObject == null)
            {
                return;
            }

            float TotalRotation = _performAction.RollCount * 360.0f * _RotationDir;
            // Percent is the remaining distance less the stopping distance, divided by the full
            // distance, so it falls from near 1 toward 0; with RollCount 2 on a right roll, the
            // mesh starts near 720 degrees and unwinds to 0. The clamp covers overshoot and a
            // stopping distance larger than the distance left.
            float CurDistance = (Vector3.Distance(agent.transform.position, _targetPos) - agent.AiBehaviourProperty._StoppingDistance);
            float Percent = CurDistance / _totalDistance;
            Percent = Mathf.Clamp(Percent, 0.0f, 1.0f);

            _meshObject.localRotation = Quaternion.Euler(0.0f, 0.0f, TotalRotation * Percent);
        }

        protected override void OnStop()
        {
            if (agent != null)
            {
                agent.DoneAction();
            }
            // Target is cleared on the shared perform settings, so the next dodge needs a new one
            // assigned.
            _performAction.Target = null;

            agent.MoveDirection = EMoveDirection.eForward;

            base.OnStop();
        }
    }
}
