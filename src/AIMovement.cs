/*
 * Base movement component for an AI agent. It caches the agent's transform and starting pose and
 * holds a movement state; each Update hands off to a per-state handler that plays the matching
 * motion. Initialize must run before any other member, because every method reads agent. MoveTo,
 * RotateTo and StopRotate only switch state through ChangeState, which ignores a repeat of the
 * current state and zeroes the agent's speeds on entering idle. The motion hooks are virtual and
 * return true. The protected helpers compute frame-rate-scaled speed ramps and braking distance.
 */
using System;
using UnityEngine;

namespace TELRATO
{
    public class AIMovement
    {
        public AIAgent Owner;
        /// <summary>
        /// agent is a second name for Owner; both read and write the same field.
        /// </summary>
        public AIAgent agent { get {  return Owner; } set { Owner = value; } }
        protected Transform _meshObject;
        protected Transform _cachedTransform;
        protected EMovementState _state;
        /// <summary>
        /// Stored by MoveTo and reset to null by Initialize and Reset.
        /// </summary>
        protected Action _arrivedNotify;

        /// <summary>
        /// Captured once in Initialize; Reset puts the agent back to this rotation.
        /// </summary>
        protected Quaternion _originRot = Quaternion.identity;
        protected Vector3 _followAngle = Vector3.zero;
        protected Vector3 _lookAtDir = Vector3.zero;

        public GameObject Target;
        /// <summary>
        /// Starts at the agent's position and rotation; ResetTarget sets both back to the current
        /// pose.
        /// </summary>
        protected Vector3 _curTargetPos = Vector3.zero;
        protected Quaternion _curTargetRot = Quaternion.identity;
        public bool IsPatrolMove;
        protected EMoveDirection _eMoveDirection = EMoveDirection.eForward;
        public bool CheckHeight;
        public EMoveDirection MoveDirection
        {
            get { return _eMoveDirection; }
            set { _eMoveDirection = value; }
        }
        /// <summary>
        /// Scales both the max and the min forward speed in ModifySpeed: with 0.5, a max of 20
        /// becomes a target of 10.
        /// </summary>
        public float _VelocityController = 1f;
        public float _StoppingDistance = 6f;

        /// <summary>
        /// Sets agent first, because every later step reads agent.transform.
        /// </summary>
        public virtual void Initialize(AIAgent aiAgent)
        {
            agent = aiAgent;
            _cachedTransform = agent.transform;

            _lookAtDir = agent.transform.forward;
            _originRot = agent.transform.rotation;
            _followAngle = Vector3.zero;
            _curTargetPos = agent.transform.position;
            _curTargetRot = agent.transform.rotation;

            CreateTrackingNode();
            _state = EMovementState.eIdle;
            _arrivedNotify = null;
        }

        /// <summary>
        /// The rotation is restored before _lookAtDir and _curTargetRot are read, so both come from
        /// the original pose. Position is not restored, so the current position becomes the target.
        /// </summary>
        public virtual void Reset()
        {
            agent.transform.rotation = _originRot;
            _lookAtDir = agent.transform.forward;
            _followAngle = Vector3.zero;
            _curTargetPos = agent.transform.position;
            _curTargetRot = agent.transform.rotation;

            CreateTrackingNode();
            _state = EMovementState.eIdle;
            _arrivedNotify = null;
        }

        public EMovementState state
        {
            get { return _state; }
        }

        public virtual void CreateTrackingNode()
        {
            _meshObject = Utility.SearchHierarchyForTransform(agent.transform, "meshObject");
        }

        /// <summary>
        /// State values not listed here make Update do nothing.
        /// </summary>
        public virtual void Update()
        {
            switch (_state)
            {
                case EMovementState.eIdle: UpdateIdle(); break;
                case EMovementState.eMove: UpdateMove(); break;
                case EMovementState.eArrived: UpdateArrived(); break;
                case EMovementState.eRotate: UpdateRotate(); break;
                case EMovementState.eLookAtTargetMove: UpdateLookAtTargetMove(); break;
            }
        }

        protected virtual void UpdateIdle()
        {
            PlayIdleMotion();
        }

        protected virtual void UpdateMove()
        {
            PlayMoveMotion();
        }

        protected virtual void UpdateArrived()
        {
        }

        protected virtual void UpdateRotate()
        {
            PlayRotateMotion();
        }

        protected virtual void UpdateLookAtTargetMove()
        {
            PlayLookAtTargetMoveMotion();
        }

        /// <summary>
        /// Setting the current state again returns early, so entry side effects run only on a real
        /// change. Only eIdle has entry work; other states just store the value.
        /// </summary>
        public virtual void ChangeState(EMovementState state)
        {
            if (_state == state)
            {
                return;
            }
            _state = state;
            switch (state)
            {
                case EMovementState.eIdle:
                    agent.curSpeed = 0;
                    agent.curYawSpeed = 0;
                    agent.curPitchSpeed = 0;
                    agent.Velocity = Vector3.zero;
                    break;
            }
        }

        /// <summary>
        /// Replaces any earlier callback and always returns true in this base.
        /// </summary>
        public virtual bool MoveTo(Vector3 targetPos, Action callback = null, bool movePatrol = true)
        {
            _arrivedNotify = callback;
            IsPatrolMove = movePatrol;
            ChangeState(EMovementState.eMove);
            return true;
        }

        public virtual void RotateTo(Vector3 targetPos)
        {
            ChangeState(EMovementState.eRotate);
        }
        public virtual void LookAtTargetMove(Vector3 targetMovePos, Vector3 targetPos)
        {
        }

        public virtual void StopRotate()
        {
            ChangeState(EMovementState.eIdle);
        }

        public virtual bool WeavingTo(Transform pivot, Vector3 moveDir, float multyply)
        {
            return true;
        }

        protected virtual bool PlayMoveMotion(float weight = 0)
        {
            return true;
        }

        protected virtual bool PlayIdleMotion(float weight = 0)
        {
            return true;
        }

        protected virtual bool PlayRotateMotion(float weight = 0)
        {
            return true;
        }

        protected virtual bool PlayLookAtTargetMoveMotion(float weight = 0)
        {
            return true;
        }

        /// <summary>
        /// Moves from toward to by a per second, scaled by frame time. With from 0, to 10, a 20 and
        /// deltaTime 0.1, it returns 2.
        /// </summary>
        protected float IncrementTowards(float from, float to, float a)
        {
            if (from == to)
                return from;

            float signDir = Mathf.Sign(to - from);
            from += a * Time.deltaTime * signDir;
            // If the step overshoots, the sign of the remaining gap flips and the result clamps to
            // to. From 9 toward 10 the step gives 11, so it returns 10.
            return (signDir == Mathf.Sign(to - from)) ? from : to;
        }

        /// <summary>
        /// Has the shape of braking distance v²/(2a), with maxSpeed in the place of a: speed 10,
        /// maxSpeed 5 gives 10. A zero maxSpeed returns 0 instead of dividing.
        /// </summary>
        protected float GetCurStoppingDistance(float speed, float maxSpeed)
        {
            if (maxSpeed == 0f)
                return 0f;

            return speed * speed / (2f * maxSpeed);
        }

        public void ResetTarget()
        {
            _curTargetPos = agent.transform.position;
            _curTargetRot = agent.transform.rotation;
        }

        /// <summary>
        /// Returns a vector toward center of length speed / distance: pos origin, center (0,0,4),
        /// speed 8 gives (0,0,2). When pos equals center, the zero magnitude makes the components
        /// NaN.
        /// </summary>
        protected Vector3 ApplyCircularAcceleration(Vector3 pos, Vector3 center, float speed)
        {
            Vector3 r = center - pos;
            return r.normalized * speed / r.magnitude;
        }

        /// <summary>
        /// Reads the agent's curSpeed, not the incoming ref value, and writes the ramped result
        /// into curSpeed.
        /// </summary>
        protected void ModifySpeed(bool accelerate, ref float curSpeed)
        {
            if (accelerate)
            {
                float targetSpeed = agent.AiBehaviourProperty._ForwardMaxSpeed * _VelocityController;
                curSpeed = IncrementTowards(agent.curSpeed, targetSpeed, agent.AiBehaviourProperty._ForwardAcceleration);
                return;
            }

            float minSpeed = agent.AiBehaviourProperty._ForwardMinSpeed * _VelocityController;
            curSpeed = IncrementTowards(agent.curSpeed, minSpeed, agent.AiBehaviourProperty._ForwardDeacceleration);
        }
    }
}
