/*
 * Moves a ground AI agent along NavMesh path corners. MoveTo snaps the target onto the "Walkable"
 * area and computes a path. UpdateMove walks toward one corner at a time, turning with a capped
 * yaw step and snapping its height to the NavMesh. After the last corner it fires the callback
 * once or switches to arrived. RotateTo turns only around the vertical axis, and the Play*Motion
 * overrides set the owner animator's "isMove" flag.
 */
using UnityEngine;
using System;
using Utility = TELRATO.Common.Utility;

namespace TELRATO.AI
{
    public class SoldierMovement : AIMovement
    {
        public UnityEngine.NavMeshAgent NavAgent;
        /// <summary>
        /// Index into _path.corners of the corner being walked to; it is reset by MoveTo and Reset.
        /// </summary>
        private int _pathIndex;
        private UnityEngine.NavMeshPath _path = new UnityEngine.NavMeshPath();
        private Vector3 _conerPos = Vector3.zero;
        /// <summary>
        /// Single-bit mask for the "Walkable" area, used for every sample and path query.
        /// </summary>
        private int _areaMask;
        /// <summary>
        /// Search radius for snapping targets and step positions onto the NavMesh.
        /// </summary>
        private float _findAreaOffset = 30f;

        public override void Initialize(AIAgent aiAgent)
        {
            base.Initialize(aiAgent);

            _areaMask = 1 << UnityEngine.NavMesh.GetAreaFromName("Walkable");

            agent.IsNavAgent = true;
            
            UnityEngine.NavMeshHit hit;
            // Only agents with a moving path are snapped onto the NavMesh within 100 units. The
            // snapped point also becomes _curTargetPos, so a MoveTo to that same point returns
            // false.
            if ( agent.HasMovingPath()
                && UnityEngine.NavMesh.SamplePosition(agent.transform.position, out hit, 100.0f, _areaMask)) 
            {
                agent.transform.position = hit.position;
                _curTargetPos = hit.position;
            }
            _conerPos = Vector3.zero;
        }

        public override void Reset()
        {
            base.Reset();

            _pathIndex = 0;

            UnityEngine.NavMeshHit hit;
            if ( agent.HasMovingPath() && UnityEngine.NavMesh.SamplePosition(agent.transform.position, out hit, 100.0f, _areaMask))
            {
                agent.transform.position = hit.position;
                _curTargetPos = hit.position;
            }
            _conerPos = Vector3.zero;

            // The owner's animator is stopped so a reused agent does not keep playing its last
            // motion.
            if ( null != agent.Owner.animator )
		    {
			    agent.Owner.animator.Stop();
		    }
        }

        protected override void UpdateMove()
        {
            Vector3 dir = _conerPos - agent.transform.position;
            float magnitude = dir.magnitude;
            // Reaching a corner advances the index, and the agent does not move on that frame.
            // Past the last corner, a pending callback fires once; with none, the state becomes
            // eArrived.
            if (magnitude < agent.AiBehaviourProperty._StoppingDistance)
            {
                _pathIndex++;
                if (_pathIndex < _path.corners.Length)
                {
                    _conerPos = _path.corners[_pathIndex];
                }
                else if ( null != _arrivedNotify )
                {
                    _arrivedNotify();
                    _arrivedNotify = null;
                }
                else
                {
                    ChangeState(EMovementState.eArrived);
                }
            }
            else
            {
                Vector3 localpos = agent.transform.InverseTransformPoint(_conerPos);
                // Yaw to the corner in the agent's own frame; for example, a corner at local (1,
                // 0, 1) gives 45 degrees.
                float yawangle = Mathf.Atan2(localpos.x, localpos.z) * Mathf.Rad2Deg;

                agent.curYawSpeed = IncrementTowards(agent.curYawSpeed, agent.AiBehaviourProperty.YawMaxAngularSpeed, agent.AiBehaviourProperty.YawAngularAcceleration);

                float maxDelta = agent.curYawSpeed * Time.deltaTime;
                yawangle = Mathf.Min(Mathf.Abs(yawangle), maxDelta) * Mathf.Sign(yawangle);

                bool final = (agent.CurrentPatrolIndex == agent.patrolPathList.Count - 1) ? true : false;
                float curSpeed = 0;

                // Same braking rule as the helicopter, but magnitude here is the distance to the
                // current corner, not to the final target.
                if (!IsPatrolMove || (final && !agent.CurrentPatrolRepeat))
                {
                    if (magnitude < _StoppingDistance)
                    {
                        float damping = magnitude / _StoppingDistance;
                        curSpeed = agent.AiBehaviourProperty._ForwardMaxSpeed * damping;
                    }
                    else
                    {
                        ModifySpeed(true, ref curSpeed);
                    }
                }
                else
                {
                    ModifySpeed(true, ref curSpeed);
                }

                agent.curSpeed = curSpeed;
                agent.transform.rotation *= Quaternion.Euler(new Vector3(0, yawangle, 0));
                // The velocity points straight at the corner, whatever the facing, so the agent
                // can slide while still turning.
                agent.Velocity = dir.normalized * agent.curSpeed;
                Vector3 targetPos = agent.transform.position + agent.Velocity * Time.deltaTime;
                UnityEngine.NavMeshHit hit;
                // The height follows the NavMesh surface within _findAreaOffset; with no hit, the
                // unsnapped height is kept.
                if (UnityEngine.NavMesh.SamplePosition(targetPos, out hit, _findAreaOffset, _areaMask)) 
                {
                    targetPos.y = hit.position.y;
                }
                agent.transform.position = targetPos;
            }
			base.UpdateMove();
        }

        protected override void UpdateRotate()
        {
            if (agent.transform.rotation == _curTargetRot)
            {
	            ChangeState(EMovementState.eIdle);
                return;
            }

            // _lookAtDir holds the target position; only its horizontal bearing in local space is
            // used.
            Vector3 localpos = agent.transform.InverseTransformPoint(_lookAtDir);
            float yawangle = Mathf.Atan2(localpos.x, localpos.z) * Mathf.Rad2Deg;
            agent.curYawSpeed = IncrementTowards(agent.curYawSpeed, agent.AiBehaviourProperty.YawMaxAngularSpeed, agent.AiBehaviourProperty.YawAngularAcceleration);

            float maxDelta = agent.curYawSpeed * Time.deltaTime;
            yawangle = Mathf.Min(Mathf.Abs(yawangle), maxDelta) * Mathf.Sign(yawangle);

            agent.transform.rotation *= Quaternion.Euler(0, yawangle, 0);
        }

        public override bool MoveTo(Vector3 targetPos, Action callback = null, bool movePatrol = true)
        {
            if (!_curTargetPos.Equals(targetPos))
            {
                UnityEngine.NavMeshHit hit;
                // The target is first moved onto the nearest walkable point within 30 units, if
                // one exists.
                if ( UnityEngine.NavMesh.SamplePosition(targetPos, out hit, _findAreaOffset, _areaMask) )
                {
                    targetPos = hit.position;
                }
                // If no path is found, it returns false and leaves the state, target and corners
                // unchanged.
                if (!UnityEngine.NavMesh.CalculatePath(agent.transform.position, targetPos, _areaMask, _path))
                {
                    return false;
                }
                _pathIndex = 0;
                _curTargetPos = targetPos;
                // Path corners start at the path's start point, so the first update usually
                // reaches corner 0 and advances.
                _conerPos = _path.corners[_pathIndex];
                base.MoveTo(targetPos, callback, movePatrol);
                return true;
            }
            return false;
        }

        public override void RotateTo(Vector3 targetPos)
        {
            Vector3 lookDir = targetPos - agent.transform.position;
            // Flattening to horizontal keeps the target rotation yaw-only, matching UpdateRotate.
            lookDir.y = 0;
            Quaternion rot = Quaternion.LookRotation(lookDir);
            if (agent.transform.rotation.Equals(rot))
            {
                return;
            }

            _lookAtDir = targetPos;
            _curTargetRot = rot;

            ChangeState(EMovementState.eRotate);
        }

        protected override bool PlayMoveMotion(float weight = 0f)
        {
            if ( null != agent.Owner.animator )
            {
                agent.Owner.animator.SetBool("isMove", true);
            }

            return base.PlayMoveMotion(weight);
        }

        protected override bool PlayIdleMotion(float weight = 0f)
        {
            if ( null != agent.Owner.animator )
            {
                agent.Owner.animator.SetBool("isMove", false);
            }

            return base.PlayIdleMotion(weight);
        }

        /// <summary>
        /// The radius is the box half-diagonal, so size (2, 2, 2) gives about 1.73, or else the
        /// sphere radius without scale. It falls back to 1 when no box or sphere collider is found
        /// in the parents.
        /// </summary>
        private float GetAgentRadius()
        {
            Collider collider = agent.transform.GetComponentInParent<Collider>();
            if (null != collider)
            {
                BoxCollider boxcollider = collider as BoxCollider;
                if (null != boxcollider)
                {
                    Vector3 size = boxcollider.size;
                    float x = size.x * 0.5f;
                    float y = size.y * 0.5f;
                    float z = size.z * 0.5f;

                    float sqr = x * x + y * y + z * z;
                    return Mathf.Sqrt(sqr);
                }
                SphereCollider spherecollider = collider as SphereCollider;
                if (null != spherecollider)
                {
                    return spherecollider.radius;
                }
            }
            return 1;
        }
    }
}
