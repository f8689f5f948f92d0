/*
 * Steers a squad along a NavMesh path by moving the agent's own transform from corner to corner
 * while keeping it a fixed height above the mesh surface. MoveTo snaps the target onto the
 * Walkable area, computes a path into _path and resets _pathIndex. Each UpdateMove then either
 * advances to the next corner or turns and moves toward the current one. After the last corner it
 * fires a one-shot arrival callback or changes to the eArrived state. Rotation and move/idle
 * animation are not applied to the squad body but passed to the child units in the owner's
 * childUnitList. Initialize must run first, because it sets the area mask and height that every
 * later NavMesh query uses.
 */
using System;
using UnityEngine;
using TELRATO;

namespace TELRATO.AI
{
    public class SquadMovement : AIMovement
    {
        public NavMeshAgent NavAgent;

        /// <summary>
        /// Path filled by NavMesh.CalculatePath in MoveTo; its corners are visited in order using
        /// _pathIndex.
        /// </summary>
        private NavMeshPath _path = new NavMeshPath();
        private int _pathIndex = 0;
        /// <summary>
        /// Corner currently being steered toward, already raised by _height so it compares directly
        /// with the agent's position.
        /// </summary>
        private Vector3 _conerPos = Vector3.zero;

        /// <summary>
        /// Bit mask holding only the Walkable area, set in Initialize; every SamplePosition and
        /// CalculatePath call here is limited to it.
        /// </summary>
        private int _areaMask;
        /// <summary>
        /// Search radius used when snapping targets and step positions onto the NavMesh.
        /// </summary>
        private float _findAreaOffset = 30;
        /// <summary>
        /// Vertical offset added to NavMesh heights so the transform sits above the surface; it is
        /// filled by GetAgentHeight.
        /// </summary>
        private float _height = 1.0f;

        public SquadMovement()
            : base()
        {
        }

        public override void Initialize(AIAgent aiAgent)
        {
            base.Initialize(aiAgent);

            _areaMask = 1 << NavMesh.GetAreaFromName("Walkable");

            agent.IsNavAgent = true;

            // Must follow base.Initialize because it reads agent.transform; the result is added to
            // every sampled NavMesh height afterwards.
            _height = GetAgentHeight();

            if (agent.HasMovingPath())
            {
                NavMeshHit hit;

                // The agent is dropped onto the nearest Walkable point within 100 units and lifted
                // by _height. That point becomes _curTargetPos, so a MoveTo with exactly this
                // raised position returns false.
                if (NavMesh.SamplePosition(agent.transform.position, out hit, 100, _areaMask))
                {
                    _curTargetPos = hit.position;
                    _curTargetPos.y += _height;
                    agent.transform.position = _curTargetPos;
                }
            }

            _conerPos = Vector3.zero;
        }

        public override void Reset()
        {
            base.Reset();

            // Corner traversal restarts from the first corner of the path.
            _pathIndex = 0;

            if (agent.HasMovingPath())
            {
                NavMeshHit hit;

                // Uses the same snap as Initialize, so a reset agent starts on the mesh at its
                // standing height.
                if (NavMesh.SamplePosition(agent.transform.position, out hit, 100, _areaMask))
                {
                    _curTargetPos = hit.position;
                    _curTargetPos.y += _height;
                    agent.transform.position = _curTargetPos;
                }
            }

            _conerPos = Vector3.zero;
        }

        public override void CreateTrackingNode()
        {
            // The squad moves its own transform, so that transform also serves as the tracked mesh
            // object.
            _meshObject = agent.transform;
        }

        public override void Update()
        {
            base.Update();
        }

        protected override void UpdateMove()
        {
            Vector3 distance = _conerPos - agent.transform.position;

            float distanceMagnitude = distance.magnitude;

            // A corner counts as reached inside the behaviour's stopping distance; with stopping
            // distance 2, being 1.5 units away advances _pathIndex.
            if (distanceMagnitude < agent.AiBehaviourProperty._StoppingDistance)
            {
                _pathIndex++;

                if (_pathIndex < _path.corners.Length)
                {
                    _conerPos = _path.corners[_pathIndex];
                    _conerPos.y += _height;
                }
                else
                {
                    // A pending callback takes the place of the eArrived change and is cleared so
                    // it fires only once.
                    if (_arrivedNotify != null)
                    {
                        _arrivedNotify();
                        _arrivedNotify = null;
                    }
                    else
                    {
                        // Change State
                        ChangeState(EMovementState.eArrived);
                    }
                }
            }
            else
            {
                // Atan2 of local x over local z gives the signed yaw to the corner, positive when
                // it lies to the right; local (1,0,1) gives 45 degrees.
                Vector3 localTargetPos = agent.transform.InverseTransformPoint(_conerPos);
                float targetAngle = Mathf.Atan2(localTargetPos.x, localTargetPos.z) * Mathf.Rad2Deg;

                agent.curYawSpeed = IncrementTowards(agent.curYawSpeed, agent.AiBehaviourProperty.YawMaxAngularSpeed, agent.AiBehaviourProperty.YawAngularAcceleration);
                // This caps the turn made this frame: at 90 degrees per second and deltaTime 0.02,
                // a 30-degree offset turns only 1.8 degrees now.
                float maxRotateDist = agent.curYawSpeed * Time.deltaTime;
                float estimatedSec = 0;

                float yawDistance = Mathf.Abs(targetAngle);

                // calculate estimated seconds
                if (yawDistance > 0.01f && agent.curYawSpeed > 0.01f)
                    estimatedSec = yawDistance / agent.curYawSpeed;

                // calculate target angle at deltaTime
                targetAngle = Mathf.Min(yawDistance, maxRotateDist) * Mathf.Sign(targetAngle);

                // 패트롤에 도착했나?
                bool isLastPatrol = agent.CurrentPatrolIndex == (agent.patrolPathList.Count - 1) ? true : false;

                // calculate speed
                float deltaSpeed = 0.0f;
                // Outside a patrol, or on the last point of a non-repeating patrol, speed falls
                // off linearly inside this._StoppingDistance. For example, 3 units left with
                // stopping distance 6 gives half of _ForwardMaxSpeed; otherwise ModifySpeed sets
                // the speed.
                if (IsPatrolMove == false || (isLastPatrol && agent.CurrentPatrolRepeat == false))
                {
                    if (distanceMagnitude < this._StoppingDistance)
                    {
                        var vel = (float)distanceMagnitude / this._StoppingDistance;
                        deltaSpeed = agent.AiBehaviourProperty._ForwardMaxSpeed * vel;
                    }
                    else
                        ModifySpeed(true, ref deltaSpeed);
                }
                else
                {
                    ModifySpeed(true, ref deltaSpeed);
                }

                agent.curSpeed = deltaSpeed;

                // The clamped yaw step is applied relative to the current rotation, about the
                // local up axis.
                agent.transform.rotation *= Quaternion.Euler(new Vector3(0.0f, targetAngle, 0.0f));

                float distanceSec = 0;

                // calculate estimated seconds
                if (distanceMagnitude > 0.01f && agent.curSpeed > 0.01f)
                    distanceSec = distanceMagnitude / agent.curSpeed;

                // If finishing the turn takes at least as long as reaching the corner, forward
                // speed is zeroed and the agent turns in place. For example, 90 degrees at 45 per
                // second takes 2 s, against 1 s for 10 units at 10 per second.
                if (estimatedSec >= distanceSec)
                    agent.curSpeed = 0;

                // The step follows the agent's facing rather than pointing straight at the corner,
                // so the path is tracked by turning.
                agent.Velocity = agent.transform.forward.normalized * agent.curSpeed;
                var moveVelocity = agent.transform.position + agent.Velocity * Time.deltaTime;

                NavMeshHit hit;

                // Only the height comes from the sample; x and z keep the computed step, and y
                // stays unchanged when no mesh lies within range.
                if (NavMesh.SamplePosition(moveVelocity, out hit, _findAreaOffset, _areaMask))
                {
                    moveVelocity.y = hit.position.y + _height;
                }

                agent.transform.position = moveVelocity;

            }

            base.UpdateMove();
        }

        public override bool MoveTo(Vector3 targetPos, Action callback = null, bool movePatrol = true)
        {
            // Asking again for the current target returns false without a new path; the test is an
            // exact component match against _curTargetPos.
            if (!Vector3.Equals(_curTargetPos, targetPos))
            {
                NavMeshHit hit;

                // An off-mesh target is pulled to the nearest Walkable point within 30 units; if
                // none is found, the raw target goes to the path search.
                if (NavMesh.SamplePosition(targetPos, out hit, _findAreaOffset, _areaMask))
                {
                    targetPos = hit.position;
                }

                // A failed path search returns false and leaves _pathIndex, _curTargetPos and
                // _conerPos as they were.
                if (NavMesh.CalculatePath(agent.transform.position, targetPos, _areaMask, _path) == false)
                {
                    return false;
                }

                targetPos.y += _height;

                _pathIndex = 0;
                _curTargetPos = targetPos;
                // Corner 0 is the path's start point, so it is usually reached at once and
                // steering moves on to corner 1.
                _conerPos = _path.corners[_pathIndex];
                _conerPos.y += _height;

                // Child units stop their own rotation before the squad starts moving.
                StopRotateChild();

                base.MoveTo(targetPos, callback, movePatrol);

                return true;
            }

            return false;
        }

        private void StopRotateChild()
        {
            for (int i = 0; i < agent.Owner.childUnitList.Count; i++)
            {
                if (agent.Owner.childUnitList[i].agent != null)
                {
                    agent.Owner.childUnitList[i].agent.StopRotate();
                }
            }
        }

        /// <summary>
        /// The squad body is not turned here; each child unit with an agent turns toward targetPos
        /// instead.
        /// </summary>
        public override void RotateTo(Vector3 targetPos)
        {
            for (int i = 0; i < agent.Owner.childUnitList.Count; i++)
            {
                if (agent.Owner.childUnitList[i].agent != null)
                {
                    agent.Owner.childUnitList[i].agent.RotateTo(targetPos);
                }
            }
        }

        /// <summary>
        /// Sets the isMove animator flag on each child that has an animator, then runs the base
        /// motion; PlayIdleMotion clears the same flag.
        /// </summary>
        protected override bool PlayMoveMotion(float weight = 0)
        {
            for (int i = 0; i < agent.Owner.childUnitList.Count; i++)
            {
                if (agent.Owner.childUnitList[i].animator != null)
                {
                    agent.Owner.childUnitList[i].animator.SetBool("isMove", true);
                }
            }

            return base.PlayMoveMotion(weight);
        }

        protected override bool PlayIdleMotion(float weight = 0)
        {
            for (int i = 0; i < agent.Owner.childUnitList.Count; i++)
            {
                if (agent.Owner.childUnitList[i].animator != null)
                {
                    agent.Owner.childUnitList[i].animator.SetBool("isMove", false);
                }
            }

            return base.PlayIdleMotion(weight);
        }

        /// <summary>
        /// Radius of the collider on this object or a parent: half the box diagonal, where size
        /// (2,2,2) gives about 1.73; the sphere radius; otherwise 1.
        /// </summary>
        private float GetAgentRadius()
        {
            var coll = agent.transform.GetComponentInParent<Collider>();
            if (coll != null)
            {
                var boxColl = coll as BoxCollider;
                if (boxColl != null)
                {
                    Vector3 boxSize = boxColl.size;
                    float halfX = boxSize.x * 0.5f;
                    float halfY = boxSize.y * 0.5f;
                    float halfZ = boxSize.z * 0.5f;
                    float radiusSqr = halfX * halfX + halfY * halfY + halfZ * halfZ;
                    return Mathf.Sqrt(radiusSqr);
                }
                var sphereColl = coll as SphereCollider;
                if (sphereColl != null)
                {
                    return sphereColl.radius;
                }
            }
            return 1;
        }

        /// <summary>
        /// Half the box height, so a box 3 high gives 1.5; the sphere radius; or 1 when no box or
        /// sphere collider is found on the object or its parents.
        /// </summary>
        private float GetAgentHeight()
        {
            var coll = agent.transform.GetComponentInParent<Collider>();
            if (coll != null)
            {
                var boxColl = coll as BoxCollider;
                if (boxColl != null)
                {
                    var boxSize = boxColl.size;
                    return boxSize.y * 0.5f;
                }
                var sphereColl = coll as SphereCollider;
                if (sphereColl != null)
                {
                    return sphereColl.radius;
                }
            }

            return 1.0f;
        }
    }
}
