/*
 * Steers a flying AI agent frame by frame for the move, arrived, rotate and look-at-and-strafe
 * states. Each state update resets the transform to _originRot and measures the angle to the goal.
 * It turns one axis by at most curYawSpeed * deltaTime, accumulates the result in _followAngle,
 * and moves along the velocity with the height kept at or above _lowHeight. The same angles and
 * speeds set _BodyPitch and _BodyRoll, which the Play*Motion overrides write to the animator.
 * CheckWall raycasts ahead; when it meets ground or water it starts _roundaboutTimer, and
 * UpdateMove then steers along the reflected vector until the timer runs out.
 */
using UnityEngine;
using System;
using TELRATO.Common;
using Utility = TELRATO.Common.Utility;

namespace TELRATO.AI
{
    /// <summary>
    /// Initialize must run before any update, because it finds the mesh object and animator and
    /// reads the height floor.
    /// </summary>
    public class HelicopterMovement : AIMovement
    {
        /// <summary>
        /// Smoothed body tilt values that move toward a target by _AnimationSpeed per call. Pitch
        /// aims at curSpeed / _ForwardMaxSpeed and roll at the clamped yaw error; they are sent to
        /// the animator as "Y" and "X".
        /// </summary>
        private float _BodyPitch;
        private float _BodyRoll;
        private Animator _animator;
        /// <summary>
        /// Minimum world Y after every position update; it stays 0 when no GameManager instance
        /// exists at Initialize.
        /// </summary>
        private float _lowHeight;
        /// <summary>
        /// Passed as the limit argument to Utility.LegacyDeltaDirAngle and
        /// Utility.LegacyDeltaAngle.
        /// </summary>
        public float PitchLimite = 20f;
        public float MaxBodyPitch = 25f;
        public float MaxBodyRoll = 25f;
        /// <summary>
        /// While started and not timed out, it makes UpdateMove use _refectVector instead of the
        /// direction to the target. CheckWall starts it, and Initialize, Reset, MoveTo and
        /// WeavingTo stop it.
        /// </summary>
        StopWatchTimer _roundaboutTimer = new StopWatchTimer();
        /// <summary>
        /// Normalized reflection of the heading off the last ground or water hit; it is reset to
        /// the current forward on Initialize and Reset.
        /// </summary>
        Vector3 _refectVector = Vector3.zero;
        /// <summary>
        /// Step size for each IncrementTowards call on _BodyPitch and _BodyRoll.
        /// </summary>
        float _AnimationSpeed = 1f;

        public override void Initialize(AIAgent aiAgent)
        {
            base.Initialize(aiAgent);

            // With no mesh object assigned, it falls back to the transform of the first
            // BoxCollider found in children. The animator is then taken from whichever mesh object
            // results.
            if ( null == _meshObject )
            {
                var boxCollider = _cachedTransform.GetComponentInChildren<BoxCollider>();
                if ( null != boxCollider )
                {
                    _meshObject = boxCollider.transform;
                }
            }
            if ( null != _meshObject )
            {
                _animator = _meshObject.gameObject.GetComponent<Animator>();
            }
            // Clears any pending detour so a reused agent does not start in the reflected heading.
            _roundaboutTimer.Stop();

            _refectVector = _cachedTransform.forward;

            if(GameManager.instance != null)
            {
                _lowHeight = GameManager.instance._heightBoundaryLowEnemy;
            }
        }

        public override void Reset()
        {
            base.Reset();

            // Puts the mesh back onto the agent's pose, since the mesh may have been left offset
            // or rotated.
            if(_meshObject != null)
            {
                _meshObject.transform.position = _cachedTransform.position;
                _meshObject.transform.rotation = _cachedTransform.rotation;
            }

            _roundaboutTimer.Stop();

            _refectVector = _cachedTransform.forward;
        }

        /// <summary>
        /// Only the idle state has entry work here; other states just record the new value.
        /// </summary>
        public override void ChangeState(EMovementState state)
        {
            // Leaving early on the same state keeps a repeated eIdle request from zeroing speeds
            // again.
            if ( _state == state )
            {
                return;
            }

            _state = state;

            switch(_state)
            {
            case EMovementState.eIdle:
                agent.curSpeed = 0;
                agent.curYawSpeed = 0;
                agent.Velocity = Vector3.zero;

                break;
            default:
                break;
            }
        }

        protected override void UpdateMove()
        {
            Vector3 dir = _curTargetPos - _cachedTransform.position;
            float magnitude = dir.magnitude;
            // Inside the behaviour's stopping distance, a pending callback fires once and is
            // cleared. The next frame still inside the range then switches to eArrived, because
            // the callback is now null.
            if (magnitude < agent.AiBehaviourProperty._StoppingDistance)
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


            // A timed-out detour is stopped here, so the direction to the target takes over again
            // on this same frame.
            if (_roundaboutTimer.IsStarted())
            {
                if ( !_roundaboutTimer.IsTimedOut() )
                {
                    dir = _refectVector;
                }
                else
                {
                    _roundaboutTimer.Stop();
                }
            }
            
            // The rotation goes back to the base frame so that the angle helper measures relative
            // to _originRot. _followAngle holds the pitch (x) and yaw (y) already applied on top
            // of it.
            _cachedTransform.rotation = _originRot;
            
            Vector3 deltaAngle = Utility.LegacyDeltaDirAngle(_cachedTransform, dir, PitchLimite, 0);
            // Mathf.DeltaAngle gives the shortest signed difference in -180..180. For example, a
            // follow yaw of 170 and a target of -170 gives 20, not -340.
            deltaAngle.x = Mathf.DeltaAngle(_followAngle.x, deltaAngle.x);
            deltaAngle.y = Mathf.DeltaAngle(_followAngle.y, deltaAngle.y);

            // For example, a yaw error of 10 with MaxBodyRoll 25 gives a roll target of 0.4; an
            // error of 50 clamps to 1.
            float rollLerp = Mathf.Clamp(deltaAngle.y / MaxBodyRoll, -1f, 1f);
            _BodyRoll = IncrementTowards(_BodyRoll, rollLerp, _AnimationSpeed);

            bool final = (agent.CurrentPatrolIndex == agent.patrolPathList.Count - 1) ? true : false;
            float curSpeed = 0;
            // Braking applies only to non-patrol moves or to the last point of a non-repeating
            // patrol. Within the movement's own _StoppingDistance, speed scales linearly with
            // distance: 5 units left of 10 at max speed 20 gives 10.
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

            // The yaw speed ramps toward its maximum and is shared as the cap for both the pitch
            // step and the yaw step.
            agent.curYawSpeed = IncrementTowards(agent.curYawSpeed, agent.AiBehaviourProperty.YawMaxAngularSpeed, agent.AiBehaviourProperty.YawAngularAcceleration);
            // Only the axis with the larger error turns this frame, and the other is zeroed. For
            // example, x 30, y 10, curYawSpeed 90 and deltaTime 0.02 give x 1.8 and y 0.
            if (Mathf.Abs(deltaAngle.x) >= Mathf.Abs(deltaAngle.y))
            {
                deltaAngle.y = 0;
                float maxDelta = agent.curYawSpeed * Time.deltaTime;
                deltaAngle.x = Mathf.Min(Mathf.Abs(deltaAngle.x), maxDelta) * Mathf.Sign(deltaAngle.x);
            }
            else
            {
                deltaAngle.x = 0;
                float maxDelta = agent.curYawSpeed * Time.deltaTime;
                deltaAngle.y = Mathf.Min(Mathf.Abs(deltaAngle.y), maxDelta) * Mathf.Sign(deltaAngle.y);
            }

            agent.curSpeed = curSpeed;
            
            _followAngle += deltaAngle;
            // Pitch is negated so that a positive follow angle tilts the nose up in Unity's Euler
            // convention.
            _cachedTransform.rotation = _originRot * Quaternion.Euler(-_followAngle.x, _followAngle.y, 0);
            Vector3 vel = _cachedTransform.forward;
            // In eForward mode the body keeps _originRot and the velocity points straight along
            // dir, which may be the detour vector.
            if (_eMoveDirection == EMoveDirection.eForward)
            {
                _cachedTransform.rotation = _originRot;
                vel = dir.normalized;
            }
            // Within two bounding radii of the target, the raw offset is added to the heading so
            // the agent bends onto the target instead of circling it. A zero sum falls back to
            // forward.
            if (magnitude < agent.boundingRadius * 2)
            {
                vel += dir;
                if(vel.sqrMagnitude > 0)
                {
                    vel.Normalize();
                }
                else
                {
                    vel = _cachedTransform.forward;
                }
            }
            agent.Velocity = vel * agent.curSpeed;

            // The move uses this frame's velocity, then the result is clamped to the height floor.
            Vector3 pos = _cachedTransform.position + agent.Velocity * Time.deltaTime;
            if(pos.y < _lowHeight)
            {
                pos.y = _lowHeight;
            }
            _cachedTransform.position = pos;

            //pitch
			float pitchLerp = agent.curSpeed / agent.AiBehaviourProperty._ForwardMaxSpeed;
			// At full speed the pitch target is 1; at half speed it is 0.5.
			_BodyPitch = IncrementTowards(_BodyPitch, pitchLerp, _AnimationSpeed);

            base.UpdateMove();
        }

        /// <summary>
        /// After arrival the agent keeps drifting forward at its last speed. A ground or water hit
        /// blocks this frame's move and starts the detour timer.
        /// </summary>
        protected override void UpdateArrived()
        {
            Vector3 forward = _cachedTransform.forward;
            if(!CheckWall(forward) )
            {
                agent.Velocity = forward * agent.curSpeed;

                Vector3 pos = _cachedTransform.position + agent.Velocity * Time.deltaTime;
                if(pos.y < _lowHeight)
                {
                    pos.y = _lowHeight;
                }
                _cachedTransform.position = pos;
            }
        }

        protected override void UpdateRotate()
        {
            // Approximate quaternion equality, so this state ends once the turn reaches the target.
            if (_cachedTransform.rotation == _curTargetRot)
            {
                // Reaching the target orientation ends the turn in idle, which zeroes speed, yaw
                // speed and velocity.
                ChangeState(EMovementState.eIdle);
                return;
            }

            _cachedTransform.rotation = _originRot;

            // _lookAtDir holds the target position that RotateTo or LookAtTargetMove stored.
            Vector3 deltaAngle = Utility.LegacyDeltaAngle(_cachedTransform, _lookAtDir, PitchLimite, 0);
            deltaAngle.x = Mathf.DeltaAngle(_followAngle.x, deltaAngle.x);
            deltaAngle.y = Mathf.DeltaAngle(_followAngle.y, deltaAngle.y);

            float rollLerp = Mathf.Clamp(deltaAngle.y / MaxBodyRoll, -1f, 1f);
            _BodyRoll = IncrementTowards(_BodyRoll, rollLerp, _AnimationSpeed);

            agent.curYawSpeed = IncrementTowards(agent.curYawSpeed, agent.AiBehaviourProperty.YawMaxAngularSpeed, agent.AiBehaviourProperty.YawAngularAcceleration);
            if (Mathf.Abs(deltaAngle.x) >= Mathf.Abs(deltaAngle.y))
            {
                deltaAngle.y = 0;
                float maxDelta = agent.curYawSpeed * Time.deltaTime;
                deltaAngle.x = Mathf.Min(Mathf.Abs(deltaAngle.x), maxDelta) * Mathf.Sign(deltaAngle.x);
            }
            else
            {
                deltaAngle.x = 0;
                float maxDelta = agent.curYawSpeed * Time.deltaTime;
                deltaAngle.y = Mathf.Min(Mathf.Abs(deltaAngle.y), maxDelta) * Mathf.Sign(deltaAngle.y);
            }

            _followAngle += deltaAngle;
            _cachedTransform.rotation = _originRot * Quaternion.Euler(-_followAngle.x, _followAngle.y, 0);

            // Speed eases toward zero while turning, so the agent glides to a stop along its new
            // forward.
            agent.curSpeed = IncrementTowards(agent.curSpeed, 0, agent.AiBehaviourProperty._ForwardDeacceleration);
            // A detected ground or water hit skips the move entirely for this frame.
            if (!CheckWall(_cachedTransform.forward))
            {
                agent.Velocity = _cachedTransform.forward * agent.curSpeed;

                Vector3 pos = _cachedTransform.position + agent.Velocity * Time.deltaTime;
                if(pos.y < _lowHeight)
                {
                    pos.y = _lowHeight;
                }
                _cachedTransform.position = pos;
            }

            //pitch
			float pitchLerp = (agent.curSpeed) / agent.AiBehaviourProperty._ForwardMaxSpeed;
			// As the speed falls, the pitch target falls with it, so the body levels out during
			// the turn.
			_BodyPitch = IncrementTowards(_BodyPitch, pitchLerp, _AnimationSpeed);

            base.UpdateRotate();
        }

        /// <summary>
        /// It turns toward the look target with the same one-axis stepping as UpdateMove, and ramps
        /// speed toward its maximum.
        /// </summary>
        protected override void UpdateLookAtTargetMove()
        {
            _cachedTransform.rotation = _originRot;

            Vector3 deltaAngle = Utility.LegacyDeltaAngle(_cachedTransform, _lookAtDir, PitchLimite, 0);
            deltaAngle.x = Mathf.DeltaAngle(_followAngle.x, deltaAngle.x);
            deltaAngle.y = Mathf.DeltaAngle(_followAngle.y, deltaAngle.y);

            float rollLerp = Mathf.Clamp(deltaAngle.y / MaxBodyRoll, -1f, 1f);
            _BodyRoll = IncrementTowards(_BodyRoll, rollLerp, _AnimationSpeed);

            agent.curYawSpeed = IncrementTowards(agent.curYawSpeed, agent.AiBehaviourProperty.YawMaxAngularSpeed, agent.AiBehaviourProperty.YawAngularAcceleration);
            if (Mathf.Abs(deltaAngle.x) >= Mathf.Abs(deltaAngle.y))
            {
                deltaAngle.y = 0;
                float maxDelta = agent.curYawSpeed * Time.deltaTime;
                deltaAngle.x = Mathf.Min(Mathf.Abs(deltaAngle.x), maxDelta) * Mathf.Sign(deltaAngle.x);
            }
            else
            {
                deltaAngle.x = 0;
                float maxDelta = agent.curYawSpeed * Time.deltaTime;
                deltaAngle.y = Mathf.Min(Mathf.Abs(deltaAngle.y), maxDelta) * Mathf.Sign(deltaAngle.y);
            }

            _followAngle += deltaAngle;
            _cachedTransform.rotation = _originRot * Quaternion.Euler(-_followAngle.x, _followAngle.y, 0);

            agent.curSpeed = IncrementTowards(agent.curSpeed, agent.AiBehaviourProperty._ForwardMaxSpeed, agent.AiBehaviourProperty._ForwardDeacceleration);

            // The velocity is sideways to the body: right for eRight, left for any other
            // direction.
            Vector3 moveDir = MoveDirection == EMoveDirection.eRight ? _cachedTransform.right : -_cachedTransform.right;

            agent.Velocity = moveDir * agent.curSpeed;

            Vector3 pos = _cachedTransform.position + agent.Velocity * Time.deltaTime;
            if(pos.y < _lowHeight)
            {
                pos.y = _lowHeight;
            }
            _cachedTransform.position = pos;

            base.UpdateLookAtTargetMove();
        }

        /// <summary>
        /// Returns false and changes nothing when the target equals the current one, so calling it
        /// every frame does not restart the move.
        /// </summary>
        public override bool MoveTo(Vector3 targetPos, Action callback = null, bool movePatrol = true)
        {
            if (!_curTargetPos.Equals(targetPos))
            {
                _roundaboutTimer.Stop();
                _curTargetPos = targetPos;
                base.MoveTo(targetPos, callback, movePatrol);
                return true;
            }
            return false;
        }

        public override void RotateTo(Vector3 targetPos)
        {
            // The argument is the target position; the rotation looks along the direction to it.
            Quaternion rot = Quaternion.LookRotation(targetPos - _cachedTransform.position);
            // When the agent already faces the target, it neither stores the target nor enters
            // eRotate.
            if (_cachedTransform.rotation.Equals(rot))
            {
                return;
            }
            _lookAtDir = targetPos;
            _curTargetRot = rot;

            ChangeState(EMovementState.eRotate);
            
        }

        /// <summary>
        /// The look target also becomes _curTargetPos; only its direction is stored as
        /// _curTargetRot.
        /// </summary>
        public override void LookAtTargetMove(Vector3 targetMovePos, Vector3 targetPos)
        {
            _curTargetPos = targetPos;

            Vector3 dir = (targetPos - _cachedTransform.position).normalized;
            _lookAtDir = targetPos;
            _curTargetRot = Quaternion.LookRotation(dir);

            ChangeState(EMovementState.eLookAtTargetMove);
        }

        /// <summary>
        /// The ray covers two bounding radii plus this frame's travel. For example, radius 1, speed
        /// 10 and deltaTime 0.02 give 2.2.
        /// </summary>
        bool CheckWall(Vector3 forward)
        {
            float dist = agent.boundingRadius * 2 + agent.curSpeed * Time.deltaTime;
            var hits = Physics.RaycastAll(_cachedTransform.position, _cachedTransform.forward, dist);
            if (null != hits && hits.Length > 0)
            {
                // Hits are sorted nearest first, because Physics.RaycastAll does not return them
                // in distance order.
                Array.Sort(hits, (x, y) =>
                        {
                            return Vector3.Distance(x.point, _cachedTransform.position).CompareTo(Vector3.Distance(y.point, _cachedTransform.position));
                        });
                RaycastHit hit;
                for (int i = 0; i < hits.Length; ++i)
                {
                    hit = hits[i];
                    // Only hits tagged "ground" or "Water" count; other hits are passed over.
                    if (hit.transform.CompareTag("ground") || hit.transform.CompareTag("Water"))
                    {
                        _refectVector = Vector3.Reflect(forward, hit.normal);
                        _refectVector.Normalize();
                        float angle = Vector3.Angle(forward, _refectVector);
                        // The detour lasts as long as the turn takes at maximum yaw speed: a
                        // 90-degree reflection at 45 per second gives 2 seconds. A non-positive
                        // speed falls back to 1 second.
                        float time = 1;
                        if(agent.AiBehaviourProperty.YawMaxAngularSpeed > 0)
                        {
                            time = angle / agent.AiBehaviourProperty.YawMaxAngularSpeed;
                        }
                        _roundaboutTimer.Start(time);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Cancels any detour, accelerates toward maximum speed, and shifts the position by moveDir
        /// expressed in local space, scaled by speed, deltaTime and multyply.
        /// </summary>
        public override bool WeavingTo(Transform pivot, Vector3 moveDir, float multyply)
        {
            if (_roundaboutTimer.IsStarted())
            {
                _roundaboutTimer.Stop();
            }

            Vector3 localDir = _cachedTransform.InverseTransformDirection(moveDir);
            
            agent.curSpeed = Utility.IncrementTowards(agent.curSpeed, agent.AiBehaviourProperty._ForwardMaxSpeed, agent.AiBehaviourProperty._ForwardAcceleration);
            Vector3 weaving = localDir * (agent.curSpeed * Time.deltaTime) * multyply;

            RaycastHit hit;
            // A hit within curSpeed plus two bounding radii blocks the shift and returns false;
            // the speed has already been raised.
            if ( Physics.Raycast(_cachedTransform.position, localDir, out hit, agent.curSpeed + agent.boundingRadius * 2) )
            {
                return false;
            }
            _cachedTransform.position += weaving;
            return true;
        }

        /// <summary>
        /// Without a mesh it returns false before the animator or base are reached.
        /// </summary>
        protected override bool PlayMoveMotion(float weight = 0)
        {
            if (_meshObject == null)
            {
                return false;
            }

            if (_animator != null && _animator.runtimeAnimatorController != null)
            {
                _animator.SetFloat("Y", _BodyPitch);
                _animator.SetFloat("X", _BodyRoll);
            }

            return base.PlayMoveMotion(weight);
        }

        protected override bool PlayIdleMotion(float weight = 0f)
        {
            // Cross(right, up) is a horizontal forward. Slerping toward it at deltaTime per frame
            // levels pitch and bank while keeping the heading.
            Vector3 fixdir = Vector3.Cross(_cachedTransform.right.normalized, Vector3.up);
            _cachedTransform.rotation = Quaternion.Slerp(_cachedTransform.rotation, Quaternion.LookRotation(fixdir), 1 * Time.deltaTime);

            if ( null == _meshObject )
            {
                return false;
            }
            // Tilt eases back to zero so the idle pose is upright.
            _BodyPitch = IncrementTowards(_BodyPitch, 0, _AnimationSpeed);
            _BodyRoll = IncrementTowards(_BodyRoll, 0, _AnimationSpeed);

            if (null != _animator && null != _animator.runtimeAnimatorController)
            {
                _animator.SetFloat("Y", _BodyPitch);
                _animator.SetFloat("X", _BodyRoll);
            }

            return base.PlayIdleMotion(weight);
        }

        protected override bool PlayRotateMotion(float weight = 0f)
        {
            if (null != _animator && null != _animator.runtimeAnimatorController)
            {
                _animator.SetFloat("Y", _BodyPitch);
                _animator.SetFloat("X", _BodyRoll);
            }
            return base.PlayRotateMotion(weight);
        }

        protected override bool PlayLookAtTargetMoveMotion(float weight = 0f)
        {
            if (null != _animator && null != _animator.runtimeAnimatorController)
            {
                _animator.SetFloat("Y", _BodyPitch);
                _animator.SetFloat("X", _BodyRoll);
            }
            return base.PlayLookAtTargetMoveMotion(weight);
        }

        /// <summary>
        /// Caps the yaw step by rotateSpeed and scales the pitch to finish in half the travel time.
        /// For example, dist 10 and moveSpeed 5 give 2 seconds forward and 1 second for the pitch.
        /// If the yaw needs longer than the forward time (90 at 30 per second is 3 seconds), pitch
        /// and moveSpeed are zeroed.
        /// </summary>
        void GetCurDeltaAngle(float dist, ref float moveSpeed, float rotateSpeed, ref Vector3 deltaAngle)
        {
            float timeToDestForward = 0;
            float timeToDestBackward = 0;
            if ( dist > 0.001f && moveSpeed > 0.001f )
            {
                timeToDestForward = dist / moveSpeed;
                timeToDestBackward = dist * 0.5f / moveSpeed;
            }

            float maxDeltaAngleY= rotateSpeed * Time.deltaTime;
            float timeToDestY = 0;
            float absY = Mathf.Abs(deltaAngle.y);
            if ( absY > 0.001f )
            {
                timeToDestY = absY / rotateSpeed;
            }
            deltaAngle.y = Mathf.Min(absY, maxDeltaAngleY) * Mathf.Sign(deltaAngle.y);

            absY = Mathf.Abs(deltaAngle.x);
            if ( absY > 0.001f && timeToDestBackward > 0)
            {
                deltaAngle.x = deltaAngle.x / timeToDestBackward * Time.deltaTime;
            }
            if ( timeToDestY > timeToDestForward )
            {
                deltaAngle.x = 0;
                moveSpeed = 0;
            }
        }

        /// <summary>
        /// Scales both axes so each finishes in half the travel time. For example, dist 10 and
        /// speed 5 give 1 second, so a yaw of 30 with deltaTime 0.02 steps 0.6.
        /// </summary>
        void GetCurDeltaAngle2(float dist, ref float moveSpeed, ref Vector3 deltaAngle)
        {
            float timeToDestBackward = 0;
            if ( dist > 0.001f && moveSpeed > 0.001f )
            {
                timeToDestBackward = dist * 0.5f / moveSpeed;
            }

            float absY = Mathf.Abs(deltaAngle.y);
            if ( absY > 0.001f && timeToDestBackward > 0)
            {
                deltaAngle.y = deltaAngle.y / timeToDestBackward * Time.deltaTime;
            }

            absY = Mathf.Abs(deltaAngle.x);
            if ( absY > 0.001f && timeToDestBackward > 0)
            {
                deltaAngle.x = deltaAngle.x / timeToDestBackward * Time.deltaTime;
            }
        }
    }
}
