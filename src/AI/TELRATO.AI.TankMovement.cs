/*
 * Drives a tank along a NavMesh path through _cachedTransform, placing it directly at the sampled
 * mesh height with no vertical offset. MoveTo snaps the target onto the Walkable area and computes
 * _path. Each UpdateMove either advances _pathIndex at a reached corner or turns by a
 * yaw-speed-limited step and moves forward. Forward speed drops to zero while the remaining turn
 * would outlast the drive to the corner. After the last corner, a pending callback fires once;
 * otherwise the state becomes eArrived. Reset also copies the transform's pose onto _meshObject
 * when there is one.
 */
using System;
using UnityEngine;

namespace TELRATO.AI
{
    public class TankMovement : AIMovement
    {
        public NavMeshAgent NavAgent;

        /// <summary>
        /// Corners from the last successful MoveTo, walked in order by _pathIndex.
        /// </summary>
        private NavMeshPath _path = new NavMeshPath();
        private int _pathIndex = 0;
        /// <summary>
        /// Corner currently steered toward, in mesh coordinates with no height offset.
        /// </summary>
        private Vector3 _conerPos = Vector3.zero;

        /// <summary>
        /// Mask with only the Walkable area bit, set in Initialize and passed to every NavMesh
        /// query here.
        /// </summary>
        private int _areaMask;
        /// <summary>
        /// Radius for snapping targets and each step position onto the mesh.
        /// </summary>
        private float _findAreaOffset = 30;

        public TankMovement()
            : base()
        {
        }

        public override void Initialize(AIAgent aiAgent)
        {
            base.Initialize(aiAgent);

            _areaMask = 1 << NavMesh.GetAreaFromName("Walkable");

            agent.IsNavAgent = true;

            if (agent.HasMovingPath())
            {
                NavMeshHit hit;
                
                // A tank with a moving path is snapped onto Walkable mesh within 100 units. That
                // point is stored as _curTargetPos, so a MoveTo to it is ignored.
                if (NavMesh.SamplePosition(_cachedTransform.position, out hit, 100, _areaMask))
                {
                    _cachedTransform.position = hit.position;
                    _curTargetPos = hit.position;
                }
            }

            _conerPos = Vector3.zero;
        }

        public override void Reset()
        {
            base.Reset();

            _pathIndex = 0;

            if (agent.HasMovingPath())
            {
                NavMeshHit hit;

                if (NavMesh.SamplePosition(_cachedTransform.position, out hit, 100, _areaMask))
                {
                    _cachedTransform.position = hit.position;
                    _curTargetPos = hit.position;
                }
            }

            // The mesh object is moved to the reset pose so the visible model matches the logical
            // transform.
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
            Vector3 distance = _conerPos - _cachedTransform.position;

            float distanceMagnitude = distance.magnitude;

            // Being inside the behaviour's stopping distance means the corner is reached; the
            // index then moves to the next corner or past the end.
            if (distanceMagnitude < agent.AiBehaviourProperty._StoppingDistance)
            {
                _pathIndex++;

                if (_pathIndex < _path.corners.Length)
                {
                    _conerPos = _path.corners[_pathIndex];
                }
                else
                {
                    // A waiting callback replaces the eArrived change and is cleared after one
                    // call.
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
                Vector3 localTargetPos = _cachedTransform.InverseTransformPoint(_conerPos);
                // Signed yaw to the corner in degrees: a corner straight ahead gives 0, and one
                // directly to the left gives -90.
                float targetAngle = Mathf.Atan2(localTargetPos.x, localTargetPos.z) * Mathf.Rad2Deg;

                agent.curYawSpeed = IncrementTowards(agent.curYawSpeed, agent.AiBehaviourProperty.YawMaxAngularSpeed, agent.AiBehaviourProperty.YawAngularAcceleration);
                // This is the frame's turn limit: at 60 degrees per second and deltaTime 0.05, a
                // 30-degree offset turns 3 degrees now.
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
                // Outside a patrol, or at the last point of a non-repeating patrol, speed scales
                // with the remaining distance inside this._StoppingDistance. For example, 2 of 8
                // units gives a quarter of _ForwardMaxSpeed; otherwise ModifySpeed sets it.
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

                _cachedTransform.rotation *= Quaternion.Euler(new Vector3(0.0f, targetAngle, 0.0f));

                float distanceSec = 0;

                // calculate estimated seconds
                if (distanceMagnitude > 0.01f && agent.curSpeed > 0.01f)
                    distanceSec = distanceMagnitude / agent.curSpeed;

                // Forward motion waits while the remaining turn would take at least as long as the
                // drive to the corner, so sharp corners are turned in place first.
                if (estimatedSec >= distanceSec)
                    agent.curSpeed = 0;

                agent.Velocity = _cachedTransform.forward.normalized * agent.curSpeed;
                var moveVelocity = _cachedTransform.position + agent.Velocity * Time.deltaTime;

                NavMeshHit hit;

                // The step keeps its x and z; only y is replaced by the mesh height when a surface
                // lies within 30 units.
                if (NavMesh.SamplePosition(moveVelocity, out hit, _findAreaOffset, _areaMask))
                {
                    moveVelocity.y = hit.position.y;
                }

                _cachedTransform.position = moveVelocity;
            }

            base.UpdateMove();
        }

        public override bool MoveTo(Vector3 targetPos, Action callback = null, bool movePatrol = true)
        {
            // An unchanged target is rejected with false, and the current path is kept.
            if (!Vector3.Equals(_curTargetPos, targetPos))
            {
                NavMeshHit hit;

                // A target off the mesh moves to the nearest Walkable point within range before
                // the path search.
                if (NavMesh.SamplePosition(targetPos, out hit, _findAreaOffset, _areaMask))
                {
                    targetPos = hit.position;
                }

                // When no path is found the method returns false and the traversal state stays as
                // it was.
                if (NavMesh.CalculatePath(_cachedTransform.position, targetPos, _areaMask, _path) == false)
                {
                    return false;
                }

                _pathIndex = 0;
                _curTargetPos = targetPos;
                // Corner 0 is the path start, so steering effectively begins once it is reached
                // and corner 1 is taken.
                _conerPos = _path.corners[_pathIndex];

                base.MoveTo(targetPos, callback, movePatrol);

                return true;
            }

            return false;
        }

        protected override bool PlayMoveMotion(float weight = 0)
        {
            // Without a mesh object the move motion is not played, and false is returned.
            if (_meshObject == null)
            {
                return false;
            }

            return base.PlayMoveMotion(weight);
        }

        /// <summary>
        /// Radius of the first collider on the transform or its parents: half the box diagonal,
        /// where size (4,2,4) gives 3; a sphere's radius; or 1.
        /// </summary>
        private float GetAgentRadius()
        {
            var coll = _cachedTransform.GetComponentInParent<Collider>();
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
    }
}
