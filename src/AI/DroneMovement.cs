/*
 * Flies a drone toward a target using both pitch and yaw, moving it along a direction chosen by
 * MoveDirection. In eForward mode pitch and yaw accumulate in _followAngle over _originRot, and
 * each turn is spread over half the time to reach the target. In eDirection mode the drone moves
 * straight along the target direction and blends its rotation toward it. Each frame's travel is
 * raycast first; touching a tagged surface puts the drone at the hit point and calls
 * DestoryOneSelf on its owner.
 */
using System;
using UnityEngine;

namespace TELRATO.AI
{
    /// <summary>
    /// 追踪固定距离的飞行器
    /// </summary>
    public class DroneMovement : AIMovement
    {
        /// <summary>
        /// Pitch limit passed to Utility.LegacyDeltaDirAngle, whose yaw limit here is 0.
        /// </summary>
        public float PitchLimite = 20;

        public float MaxBodyPitch = 25f;
        public float MaxBodyRoll = 25f;

        #region API
        public DroneMovement()
        {

        }
        public override void Initialize(AIAgent aiAgent)
        {
            base.Initialize(aiAgent);
            // Without an assigned mesh, the transform of the first child BoxCollider serves as the
            // visual body.
            if (null == _meshObject)
            {
                var c = agent.transform.GetComponentInChildren<BoxCollider>();
                if (null != c)
                {
                    _meshObject = c.transform;
                }
            }
        }
        public override void Reset()
        {
            base.Reset();

            if (_meshObject != null)
            {
                _meshObject.transform.position = agent.transform.position;
                _meshObject.transform.rotation = agent.transform.rotation;
            }
        }

        protected override void UpdateMove()
        {
            Vector3 vDir = _curTargetPos - agent.transform.position;

            float dist = vDir.magnitude;
            // A pending notify fires once and is cleared; eArrived is set only on a later frame
            // with no notify left.
            if (dist < agent.AiBehaviourProperty._StoppingDistance)
            {
                if (null != _arrivedNotify)
                {
                    _arrivedNotify();
                    _arrivedNotify = null;
                }
                else
                {
                    ChangeState(EMovementState.eArrived);
                }
                return;
            }

            // Setting _originRot first means the angles below are measured in the origin frame,
            // and DeltaAngle turns them into signed differences from the accumulated _followAngle.
            agent.transform.rotation = _originRot;
            Vector3 vFollowAngle = Utility.LegacyDeltaDirAngle(agent.transform, vDir, PitchLimite, 0);
            vFollowAngle.x = Mathf.DeltaAngle(_followAngle.x, vFollowAngle.x);
            vFollowAngle.y = Mathf.DeltaAngle(_followAngle.y, vFollowAngle.y);
            bool bLastPatrol = agent.CurrentPatrolIndex == agent.patrolPathList.Count - 1 ? true : false;
            float moveSpeed = 0;
            if (!IsPatrolMove ||
                (bLastPatrol && !agent.CurrentPatrolRepeat))
            {
                if (dist < _StoppingDistance)
                {
                    float percentJammed = dist / _StoppingDistance;
                    moveSpeed = agent.AiBehaviourProperty._ForwardMaxSpeed * percentJammed;
                }
                else
                {
                    ModifySpeed(true, ref moveSpeed);
                }
            }
            else
            {
                ModifySpeed(true, ref moveSpeed);
            }

            agent.curSpeed = moveSpeed;
            // f is read while the rotation is still _originRot; it is the direction the drone
            // moves in, not its facing.
            Vector3 f = agent.transform.forward;

            switch (MoveDirection)
            {
                case EMoveDirection.eForward:
                    break;
                // The drone moves straight toward the target, and the rotation is blended a fixed
                // tenth of the way from its value at this point toward facing f.
                case EMoveDirection.eDirection:
                    f = vDir.normalized;
                    Quaternion eular = agent.transform.rotation;
                    agent.transform.rotation = Quaternion.Lerp(eular, Quaternion.LookRotation(f), 0.1f);
                    break;
            }

            if (MoveDirection != EMoveDirection.eDirection)
            {
                agent.curYawSpeed = IncrementTowards(agent.curYawSpeed, agent.AiBehaviourProperty.YawMaxAngularSpeed, agent.AiBehaviourProperty.YawAngularAcceleration);
                GetCurDeltaAngle2(dist, ref moveSpeed, ref vFollowAngle);
                _followAngle += vFollowAngle;
                // Pitch is negated because a positive Euler x turns the nose down in Unity.
                agent.transform.rotation = _originRot * Quaternion.Euler(-_followAngle.x, _followAngle.y, 0);

                // Within two bounding radii the raw offset vDir is added to the unit f, so its
                // pull shrinks as the target nears; a zero sum falls back to the transform's
                // forward.
                if (dist < agent.boundingRadius * 2)
                {
                    f += vDir;
                    if (f.sqrMagnitude > 0)
                    {
                        f.Normalize();
                    }
                    else
                    {
                        f = agent.transform.forward;
                    }
                }
            }

            Vector3 ret = Vector3.zero;
            // A hit ends the drone: it is placed at the hit point and its owner destroys it, with
            // no Velocity set that frame.
            if (!CheckWall(f, out ret))
            {
                agent.Velocity = f * agent.curSpeed;
                agent.transform.position += agent.Velocity * Time.deltaTime;
            }
            else
            {
                agent.transform.position = ret;
                agent.Owner.DestoryOneSelf();
            }

            base.UpdateMove();
        }

        /// <summary>
        /// Always switches to eLookAtTargetMove. _lookAtDir keeps targetPos as given, and
        /// _curTargetRot comes from passing targetPos to LookRotation as a direction; both stay
        /// unchanged when that rotation already equals the transform's.
        /// </summary>
        public override void LookAtTargetMove(Vector3 targetMovePos, Vector3 targetPos)
        {
            if (!Equals(_curTargetPos, targetMovePos))
            {
                _curTargetPos = targetMovePos;
            }

            Quaternion rot = Quaternion.LookRotation(targetPos);
            if (!Equals(agent.transform.rotation, rot))
            {
                _lookAtDir = targetPos;
                _curTargetRot = rot;
            }

            ChangeState(EMovementState.eLookAtTargetMove);
        }
        
        /// <summary>
        /// An exactly equal target returns false without calling the base, so that call's callback
        /// and movePatrol are not passed on.
        /// </summary>
        public override bool MoveTo(Vector3 targetPos, Action callback = null, bool movePatrol = true)
        {
            if (!Equals(_curTargetPos, targetPos))
            {
                _curTargetPos = targetPos;

                base.MoveTo(targetPos, callback, movePatrol);
                return true;
            }
            return false;
        }

        #endregion

        #region 内部方法实现

        /// <summary>
        /// The ray is one frame of travel long. Hits are sorted nearest first because RaycastAll is
        /// unordered, and the first with one of the four tags wins.
        /// </summary>
        private bool CheckWall(Vector3 forward, out Vector3 vOut)
        {
            vOut = Vector3.zero;
            float dist = agent.curSpeed * Time.deltaTime;
            // The ray follows the move direction f, so in eDirection mode it checks what f heads
            // into.
            RaycastHit[] hitArr = Physics.RaycastAll(agent.transform.position, forward, dist);
            if (null != hitArr && hitArr.Length > 0)
            {
                Array.Sort<RaycastHit>(hitArr, (x, y) => Vector3.Distance(x.point, agent.transform.position).CompareTo(Vector3.Distance(y.point, agent.transform.position)));
                for (int i = 0; i < hitArr.Length; ++i)
                {
                    if (hitArr[i].transform.CompareTag("ground") ||
                        hitArr[i].transform.CompareTag("Water") ||
                        hitArr[i].transform.CompareTag("Shield") ||
                        hitArr[i].transform.CompareTag("Untagged"))
                    {
                        vOut = hitArr[i].point;
                        return true;
                    }
                }
            }

            return false;
        }
        
        /// <summary>
        /// Scales pitch and yaw differences by the same time, half of dist / moveSpeed: 30 units at
        /// 15 units/s gives 1 s, so a 10° pitch difference turns 0.2° in a 0.02 s frame. With no
        /// valid time both are applied whole.
        /// </summary>
        private void GetCurDeltaAngle2(float dist, ref float moveSpeed, ref Vector3 deltaAngle)
        {
            float time = 0;
            if (dist > 0.001f && moveSpeed > 0.001f)
            {
                time = dist * 0.5f / moveSpeed;
            }

            float absAngle = Mathf.Abs(deltaAngle.y);
            if (absAngle > 0.001f && time > 0)
            {
                deltaAngle.y = deltaAngle.y / time * Time.deltaTime;
            }

            absAngle = Mathf.Abs(deltaAngle.x);
            if (absAngle > 0.001f && time > 0)
            {
                deltaAngle.x = deltaAngle.x / time * Time.deltaTime;
            }
        }
        #endregion
    }
}
