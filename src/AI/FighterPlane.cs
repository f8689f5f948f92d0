/*
 * Flies a fighter plane that never stops: in idle and arrived states it keeps moving along its
 * forward at the current speed. In eForward mode it accelerates toward ForwardMaxSpeed and turns
 * toward the target. Pitch and yaw steps are each capped by their own ramped angular speed and
 * accumulated in _followAngle over _originRot. In other modes it slides straight toward the target
 * at dodge speed without turning. When CheckHeight is set, every step is kept at or above the
 * enemy low-height boundary, and the mesh banks with the last yaw step.
 */
using System;
using UnityEngine;

namespace TELRATO.AI
{
    public class FighterPlane : AIMovement
    {
        /// <summary>
        /// YawLimite and PitchLimite are passed to Utility.LegacyDeltaDirAngle as its yaw and pitch
        /// limits.
        /// </summary>
        public float YawLimite = 0.0f;
        public float PitchLimite = 160f;
        public float MaxBodyPitch = 25f;
        /// <summary>
        /// Multiplier from the yaw step to bank angle; the result is also clamped to ±this value.
        /// </summary>
        public float MaxBodyRoll = 90f;
        
        private float _bodyRoll = 0;
        /// <summary>
        /// Minimum flight height; stays 0 when no GameManager instance exists at Initialize.
        /// </summary>
        private float _lowHeight = 0;

        #region API
        public FighterPlane()
        {

        }
        public override void Initialize(AIAgent aiAgent)
        {
            base.Initialize(aiAgent);

            if (null == _meshObject)
            {
                var c = _cachedTransform.GetComponentInChildren<BoxCollider>();
                if (null != c)
                {
                    _meshObject = c.transform;
                }
            }

            if(GameManager.instance != null)
            {
                _lowHeight = GameManager.instance._heightBoundaryLowEnemy;
            }
        }
        public override void Reset()
        {
            base.Reset();

            if (_meshObject != null)
            {
                _meshObject.transform.position = _cachedTransform.position;
                _meshObject.transform.rotation = _cachedTransform.rotation;
            }
        }

        /// <summary>
        /// Only stores the new state, without the base ChangeState; setting the same state again is
        /// ignored.
        /// </summary>
        public override void ChangeState(EMovementState state)
        {
            if (_state == state)
            {
                return;
            }
            _state = state;
        }

        public override void Update()
        {
            base.Update();
        }
        /// <summary>
        /// Keeps the plane flying along its forward at the current speed so it never hovers.
        /// </summary>
        protected override void UpdateIdle()
        {
            agent.Velocity = _cachedTransform.forward * agent.curSpeed;
            _cachedTransform.position += agent.Velocity * Time.deltaTime;

            base.UpdateIdle();
        }

        /// <summary>
        /// Same straight flight as UpdateIdle, so arriving does not halt the plane.
        /// </summary>
        protected override void UpdateArrived()
        {
            agent.Velocity = _cachedTransform.forward * agent.curSpeed;
            _cachedTransform.position += agent.Velocity * Time.deltaTime;

            base.UpdateArrived();
        }

        protected override void UpdateMove()
        {
            Vector3 vDir = _curTargetPos - _cachedTransform.position;

            float dist = vDir.magnitude;
            if (dist < agent.AiBehaviourProperty._StoppingDistance)
            {
                // A pending notify fires once and is cleared; eArrived is set only on a later
                // frame with no notify left.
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

            if (MoveDirection == EMoveDirection.eForward)
            {
                // Speed only ramps toward the maximum here; there is no slowdown near the target.
                float fMoveSpeed = IncrementTowards(agent.curSpeed, agent.AiBehaviourProperty.ForwardMaxSpeed,  agent.AiBehaviourProperty.ForwardAcceleration);

                // Resetting to _originRot makes the angles from LegacyDeltaDirAngle absolute in
                // the origin frame, and DeltaAngle turns them into the shortest signed difference
                // from _followAngle.
                _cachedTransform.rotation = _originRot;
                Vector3 vFollowAngle = Utility.LegacyDeltaDirAngle(_cachedTransform, vDir, PitchLimite, YawLimite);
                vFollowAngle.x = Mathf.DeltaAngle(_followAngle.x, vFollowAngle.x);
                vFollowAngle.y = Mathf.DeltaAngle(_followAngle.y, vFollowAngle.y);

                // Each axis ramps its own angular speed and caps its step: at 60°/s and 0.02 s, a
                // 10° pitch difference turns 1.2° this frame.
                agent.curPitchSpeed = IncrementTowards(agent.curPitchSpeed, agent.AiBehaviourProperty.PitchMaxAngularSpeed, agent.AiBehaviourProperty.PitchAngularAcceleration);
                vFollowAngle.x = Mathf.Min(Mathf.Abs(vFollowAngle.x), agent.curPitchSpeed * Time.deltaTime) * Mathf.Sign(vFollowAngle.x);

                agent.curYawSpeed = IncrementTowards(agent.curYawSpeed, agent.AiBehaviourProperty.YawMaxAngularSpeed, agent.AiBehaviourProperty.YawAngularAcceleration);
                vFollowAngle.y = Mathf.Min(Mathf.Abs(vFollowAngle.y), agent.curYawSpeed * Time.deltaTime) * Mathf.Sign(vFollowAngle.y);

                agent.curSpeed = fMoveSpeed;
                _followAngle += vFollowAngle;
                _cachedTransform.rotation = _originRot * Quaternion.Euler(-_followAngle.x, _followAngle.y, 0);
                agent.Velocity = _cachedTransform.forward * agent.curSpeed;
                // Negated yaw step, read by PlayMoveMotion for banking.
                _bodyRoll = -vFollowAngle.y;
            }
            else
            {
                // Non-forward modes ramp toward the dodge speed and move along the target
                // direction while the rotation is left as is.
                float fMoveSpeed = IncrementTowards(agent.curSpeed, agent.AiBehaviourProperty.HorizontalDodgeMaxSpeed,
                    agent.AiBehaviourProperty.HorizontalDodgeAcceleration);
                
                agent.curSpeed = fMoveSpeed;
                agent.Velocity = vDir.normalized * agent.curSpeed;
            }

            Vector3 nextMove = _cachedTransform.position + agent.Velocity * Time.deltaTime;
            // The floor is applied to the next position, so a dive toward a target below
            // _lowHeight flattens out at that height.
            if (CheckHeight && nextMove.y < _lowHeight)
            {
                nextMove.y = _lowHeight;
            }
            _cachedTransform.position = nextMove;

            base.UpdateMove();
        }

        /// <summary>
        /// Always accepts the target, even an unchanged one, storing the callback directly without
        /// calling the base MoveTo.
        /// </summary>
        public override bool MoveTo(Vector3 targetPos, Action callback = null, bool direction = false)
        {
            _arrivedNotify = callback;
            _curTargetPos = targetPos;
            ChangeState(EMovementState.eMove);
            return true;
        }
        #endregion

        #region 动画相关
        protected override bool PlayMoveMotion(float weight = 0)
        {
            if (_meshObject == null)
            {
                return false;
            }
            // A yaw step of -0.5° gives a _bodyRoll of 0.5 and 45° of bank at the default 90; a
            // Slerp rate of 1 per second makes the bank settle slowly.
            float roll = Mathf.Clamp(_bodyRoll * MaxBodyRoll, -MaxBodyRoll, MaxBodyRoll);
            Quaternion rotation = Quaternion.Euler(new Vector3(0,0, roll));
            _meshObject.transform.rotation = Quaternion.Slerp(_meshObject.transform.rotation,_cachedTransform.rotation * rotation, 1* Time.deltaTime);
            return base.PlayMoveMotion(weight);
        }

        protected override bool PlayIdleMotion(float weight = 0)
        {
            // Crossing right with world up gives a horizontal forward on the same heading, so the
            // plane levels out of pitch and roll; this runs even without a mesh object.
            Vector3 cross = Vector3.Cross(_cachedTransform.right.normalized, Vector3.up);
            _cachedTransform.rotation = Quaternion.Slerp(_cachedTransform.rotation, Quaternion.LookRotation(cross), 1 * Time.deltaTime);
            if (_meshObject == null)
            {
                return false;
            }
            _meshObject.transform.rotation = Quaternion.Slerp(_meshObject.transform.rotation,
                _cachedTransform.rotation, 7 * Time.deltaTime);
            return base.PlayIdleMotion(weight);
        }
        #endregion

        #region 内部方法实现

        /// <summary>
        /// Caps yaw at rotateSpeed * deltaTime and spreads pitch over half the arrival time; if the
        /// full yaw turn outlasts reaching the target, pitch and speed are zeroed. E.g. 100 units
        /// at 50 units/s gives 2 s, and 90° at 30°/s needs 3 s, so both become 0.
        /// </summary>
        private void GetCurDeltaAngle(float dist, ref float moveSpeed, float rotateSpeed, ref Vector3 deltaAngle)
        {
            float time = 0;
            float time2 = 0;
            if (dist > 0.001f && moveSpeed > 0.001f)
            {
                time = dist / moveSpeed;
                time2 = dist * 0.5f / moveSpeed;
            }

            float timeRotate = rotateSpeed * Time.deltaTime;

            float rTime = 0;
            float absAngle = Mathf.Abs(deltaAngle.y);
            if (absAngle > 0.001f)
            {
                rTime = absAngle / rotateSpeed;
            }

            deltaAngle.y = Mathf.Min(absAngle, timeRotate) * Mathf.Sign(deltaAngle.y);

            absAngle = Mathf.Abs(deltaAngle.x);
            if (absAngle > 0.001f && time2 > 0)
            {
                deltaAngle.x = deltaAngle.x / time2 * Time.deltaTime;
            }

            if (rTime > time)
            {
                deltaAngle.x = 0;
                moveSpeed = 0;
            }
        }

        /// <summary>
        /// Spreads both axes over half the arrival time: 40 units at 20 units/s gives 1 s, so a 20°
        /// yaw difference turns 0.4° in a 0.02 s frame.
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
