/*
 * Moves a boat along a NavMesh path restricted to the "Sea" area, steering toward one corner at a
 * time. MoveTo snaps the target onto the sea mesh, computes the path and starts at its first
 * corner. UpdateMove turns toward the current corner at a capped yaw rate. It halts forward motion
 * whenever the turn would take at least as long as reaching the corner, and it advances _pathIndex
 * on each corner reached. After each step the height is taken from the nearest sea mesh point, and
 * the animation overrides set an animator integer from the sign of the last yaw step.
 */
using System;
using UnityEngine;

namespace TELRATO.AI
{
    public class BoatMovementOnNavi : AIMovement
    {
        public NavMeshAgent NavAgent;
        public float MaxBodyPitch = 25f;
        public float MaxBodyRoll = 25f;

        /// <summary>
        /// Index into _path.corners of the corner being steered to; reaching the corner count means
        /// the path is done.
        /// </summary>
        private int _pathIndex = 0;
        /// <summary>
        /// Mask holding only the "Sea" area, used for every sampling and path query.
        /// </summary>
        private int _areaMask;
        private NavMeshPath _path = new NavMeshPath();
        private float _bodyRoll = 0;
        /// <summary>
        /// Search radius used when snapping the target and each step's position onto the sea mesh.
        /// </summary>
        private float _findAreaOffset = 30;
        /// <summary>
        /// Corner currently steered to; zero until MoveTo computes a path.
        /// </summary>
        private Vector3 _conerPos = Vector3.zero;
        #region API
        public BoatMovementOnNavi()
        {

        }
        public override void Initialize(AIAgent aiAgent)
        {
            base.Initialize(aiAgent);

            // Shifting 1 by the area index gives the single-area bit mask that NavMesh queries
            // expect.
            _areaMask = 1 << NavMesh.GetAreaFromName("Sea");
            agent.IsNavAgent = true;

            NavMeshHit hit;
            // When the agent has a moving path, the boat is placed on the nearest sea point within
            // 100 units and that point becomes the current target, so a later MoveTo to exactly
            // that point returns false.
            if (agent.HasMovingPath() && NavMesh.SamplePosition(_cachedTransform.position, out hit, 100.0f, _areaMask))
            {
                _cachedTransform.position = hit.position;
                _curTargetPos = hit.position;
            }

            _conerPos = Vector3.zero;
        }
        public override void Reset()
        {
            base.Reset();

            _pathIndex = 0;

            NavMeshHit hit;
            if (agent.HasMovingPath() && NavMesh.SamplePosition(_cachedTransform.position, out hit, 100.0f, _areaMask))
            {
                _cachedTransform.position = hit.position;
                _curTargetPos = hit.position;
            }
            // The mesh object is snapped onto the moved transform so both start aligned.
            if (_meshObject != null)
            {
                _meshObject.transform.position = _cachedTransform.position;
                _meshObject.transform.rotation = _cachedTransform.rotation;
            }

            _conerPos = Vector3.zero;
        }
        public override void Update()
        {
            base.Update();
        }
        protected override void UpdateMove()
        {
            Vector3 vDir = _conerPos - _cachedTransform.position;

            float dist = vDir.magnitude;
            if (dist < agent.AiBehaviourProperty._StoppingDistance)
            {
                // Within stopping distance of a corner the boat advances to the next; past the
                // last corner it arrives and the notify fires once.
                ++_pathIndex;
                if (_pathIndex < _path.corners.Length)
                {
                    _conerPos = _path.corners[_pathIndex];
                }
                else
                {
                    ChangeState(EMovementState.eArrived);
                    if (null != _arrivedNotify)
                    {
                        // eArrived is set first so the callback can change the state, and clearing
                        // before invoking means a notify stored during the callback, e.g. by a new
                        // MoveTo, is not wiped afterwards.
                        var notify = _arrivedNotify;
                        _arrivedNotify = null;
                        notify();
                    }
                }

                base.UpdateMove();
                return;
            }

            #region
            // Here the angle is measured from the current heading and each step is multiplied onto
            // the rotation, so no origin frame is involved.
            Vector3 vBoatDir = _cachedTransform.InverseTransformPoint(_conerPos);
            float fFollowAngle = Mathf.Atan2(vBoatDir.x, vBoatDir.z) * Mathf.Rad2Deg;

            agent.curYawSpeed = IncrementTowards(agent.curYawSpeed, agent.AiBehaviourProperty.YawMaxAngularSpeed, agent.AiBehaviourProperty.YawAngularAcceleration);
            float yaw = agent.curYawSpeed * Time.deltaTime;
            float time = 0;
            float absAngle = Mathf.Abs(fFollowAngle);
            // time is how long the full turn takes at the current yaw speed; it stays 0 for tiny
            // angles or a yaw speed near zero.
            if (absAngle > 0.01f && agent.curYawSpeed > 0.01f)
            {
                time = absAngle / agent.curYawSpeed;
            }

            // The step is capped at one frame of yaw speed and keeps the turn's sign.
            fFollowAngle = Mathf.Min(absAngle, yaw) * Mathf.Sign(fFollowAngle);

            bool bLastPatrol = agent.CurrentPatrolIndex == agent.patrolPathList.Count - 1 ? true : false;
            float moveSpeed = 0;
            // Only direct moves and the last point of a non-repeating patrol slow down linearly
            // inside _StoppingDistance.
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
            _cachedTransform.rotation *= Quaternion.Euler(new Vector3(0, fFollowAngle, 0));

            // dis is the time to reach the corner at the chosen speed. If turning takes at least
            // as long, the boat turns in place: 90° at 45°/s needs 2 s while 10 units at 10
            // units/s needs 1 s, so speed becomes 0 this frame.
            float dis = 0;
            if (dist > 0.01f && agent.curSpeed > 0.01f)
            {
                dis = dist / agent.curSpeed;
            }

            if (time >= dis)
            {
                agent.curSpeed = 0;
            }

            agent.Velocity = _cachedTransform.forward.normalized * agent.curSpeed;
            Vector3 offset = _cachedTransform.position + agent.Velocity * Time.deltaTime;
            _bodyRoll = -fFollowAngle;

            // Only the height comes from the sampled sea point; x and z follow the computed step,
            // and if no point lies within _findAreaOffset the step is kept as is.
            NavMeshHit hit;
            if (NavMesh.SamplePosition(offset, out hit, _findAreaOffset, _areaMask))
            {
                offset.y = hit.position.y;
            }

            _cachedTransform.position = offset;
            #endregion      

            base.UpdateMove();
        }

        public override bool MoveTo(Vector3 targetPos, Action callback = null, bool movePatrol = true)
        {
            // A new target is snapped to the sea within _findAreaOffset; if no path can be
            // computed, the error is logged and false returned with _curTargetPos unchanged.
            if (!Equals(_curTargetPos, targetPos))
            {
                NavMeshHit hit;
                if (NavMesh.SamplePosition(targetPos, out hit, _findAreaOffset, _areaMask))
                {
                    targetPos = hit.position;
                }
                if (!NavMesh.CalculatePath(_cachedTransform.position, targetPos, _areaMask, _path))
                {
                    Debug.LogError("BoatMovementOnNavi::MoveTo Failed" + " & NavMesh.CalculatePath Failed");
                    return false;
                }
                _pathIndex = 0;
                _curTargetPos = targetPos;
                // NavMesh path corners begin at the path's start point, so the first UpdateMove
                // usually finds this corner within stopping distance and moves on to the next.
                _conerPos = _path.corners[_pathIndex];

                base.MoveTo(targetPos, callback, movePatrol);
                return true;
            }

            return false;
        }
        #endregion

        #region 动画相关

        protected override bool PlayIdleMotion(float weight = 0)
        {
            // playState 0 is set while idle.
            if (agent.Owner.animator != null)
            {
                agent.Owner.animator.SetInteger("playState", 0);
            }
            return base.PlayIdleMotion(weight);
        }

        protected override bool PlayMoveMotion(float weight = 0)
        {
            if (agent.Owner.animator == null)
            {
                return false;
            }
            // The sign of _bodyRoll, the negated last yaw step, picks the state: 1 after a step to
            // the left, 2 after one to the right, 3 when the step was zero.
            if (_bodyRoll > 0)
            {
                agent.Owner.animator.SetInteger("playState", 1);
            }
            else if (_bodyRoll < 0)
            {
                agent.Owner.animator.SetInteger("playState", 2);
            }
            else
            {
                agent.Owner.animator.SetInteger("playState", 3);
            }
            return base.PlayMoveMotion(weight);
        }
        #endregion

        #region 内部方法实现

        /// <summary>
        /// Estimates a radius from the first Collider on this object or a parent. A box gives its
        /// half-diagonal, e.g. size (4, 2, 4) gives √(4+1+4) = 3, and a sphere gives its radius,
        /// both in local units without scale. Anything else, or no collider, gives 1.
        /// </summary>
        private float GetAgentRadius()
        {
            Collider c = _cachedTransform.GetComponentInParent<Collider>();
            if (c != null)
            {
                BoxCollider boxCollider = c as BoxCollider;
                if (boxCollider != null)
                {
                    Vector3 size = boxCollider.size;
                    float xHalf = size.x * 0.5f;
                    float yHalf = size.y * 0.5f;
                    float zHalf = size.z * 0.5f;

                    float squre = xHalf * xHalf + yHalf * yHalf + zHalf * zHalf;
                    return Mathf.Sqrt(squre);
                }

                SphereCollider sc = c as SphereCollider;
                if (sc != null)
                {
                    return sc.radius;
                }
            }
            return 1.0f;
        }
        #endregion
    }
}
