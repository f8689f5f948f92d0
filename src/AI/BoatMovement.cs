/*
 * Steers a surface boat toward a target by turning on the yaw axis only. Each frame's turn is the
 * remaining yaw difference spread over half the time the boat needs, at its current speed, to
 * reach the target. Heading is kept as an accumulated yaw in _followAngle and applied on top of
 * _originRot, rather than read back from the transform. CheckWall raycasts ahead for
 * "ground"-tagged hits. On a hit it stores a reflected heading and starts _roundaboutTimer, and
 * UpdateMove steers along that heading until the timer runs out. MoveTo and RotateTo pick the
 * movement state, and the animation overrides turn the last yaw step into a visual roll of the
 * separate mesh object.
 */
using System;
using UnityEngine;

namespace TELRATO.AI
{
    public class BoatMovement : AIMovement
    {
        /// <summary>
        /// Pitch in degrees; PlayMoveMotion tilts the mesh nose-up by 30% of it, 7.5° at the
        /// default.
        /// </summary>
        public float MaxBodyPitch = 25f;
        /// <summary>
        /// Multiplier from the last yaw step in degrees to the mesh roll angle; the product is then
        /// clamped to ±25° whatever this is set to.
        /// </summary>
        public float MaxBodyRoll = 25f;

        /// <summary>
        /// Negated yaw step of the last frame the boat actually advanced; it is left unchanged on
        /// frames blocked by CheckWall.
        /// </summary>
        private float _bodyRoll = 0;

        /// <summary>
        /// Runs while the boat follows _refectVector after a ground hit; it is stopped on
        /// Initialize, Reset and each accepted MoveTo, so a detour never carries over to a new
        /// target.
        /// </summary>
        private StopWatchTimer _roundaboutTimer = new StopWatchTimer();
        /// <summary>
        /// Unit world-space heading reflected off the last ground hit.
        /// </summary>
        private Vector3 _refectVector = Vector3.zero;
        #region API
        public BoatMovement() 
        {
            
        }
        /// <summary>
        /// Both Initialize and Reset start with no detour and with the reflected heading set to the
        /// current forward.
        /// </summary>
        public override void Initialize(AIAgent aiAgent)
        {
            base.Initialize(aiAgent);

            _roundaboutTimer.Stop();
            _refectVector = agent.transform.forward;
        }
        public override void Reset()
        {
            base.Reset();

            _roundaboutTimer.Stop();
            _refectVector = agent.transform.forward;
        }
        public override void Update()
        {
            base.Update();
        }
        protected override void UpdateMove()
        {
            Vector3 vDir = _curTargetPos - agent.transform.position;

            float dist = vDir.magnitude;
            // Arrival uses the behaviour property's stopping distance. A pending notify fires once
            // and is cleared, and the state changes to eArrived only on a later frame with no
            // notify left.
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

            // During a detour the target direction is replaced by the reflected heading; once the
            // timer expires it is stopped and steering goes back to the target.
            if (_roundaboutTimer.IsStarted())
            {
                if (!_roundaboutTimer.IsTimedOut())
                {
                    vDir = _refectVector;
                }
                else
                {
                    _roundaboutTimer.Stop();
                }
            }
            
            // Resetting to _originRot first makes the local direction, and so the Atan2 angle,
            // relative to the fixed origin frame, matching the absolute yaw stored in
            // _followAngle; DeltaAngle then yields the shortest signed turn in -180..180.
            agent.transform.rotation = _originRot;
            
            Vector3 vBoatDir = agent.transform.InverseTransformDirection(vDir);    
            float fFollowAngle = Mathf.Atan2(vBoatDir.x, vBoatDir.z) * Mathf.Rad2Deg;
            Vector3 vFollowAngle = new Vector3(0, Mathf.DeltaAngle(_followAngle.y, fFollowAngle), 0);

            bool bLastPatrol = agent.CurrentPatrolIndex == agent.patrolPathList.Count - 1 ? true : false;
            float moveSpeed = 0;
            // Slowdown applies to direct moves and to the final point of a non-repeating patrol;
            // inside the base _StoppingDistance speed falls linearly, e.g. 5 of 20 units left
            // gives a quarter of _ForwardMaxSpeed.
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
            
            // Ramps the yaw speed; the move turn itself is sized by GetCurDeltaAngle2, not by this
            // speed.
            agent.curYawSpeed = IncrementTowards(agent.curYawSpeed, agent.AiBehaviourProperty.YawMaxAngularSpeed, agent.AiBehaviourProperty.YawAngularAcceleration);

            GetCurDeltaAngle2(dist, ref moveSpeed, ref vFollowAngle);

            agent.curSpeed = moveSpeed;
            _followAngle += vFollowAngle;
            agent.transform.rotation = _originRot * Quaternion.Euler(0, _followAngle.y, 0);

            // On a ground hit the boat keeps its new rotation but does not advance this frame; the
            // detour CheckWall just started takes over from the next frame.
            if (!CheckWall(agent.transform.forward))
            {
                agent.Velocity = agent.transform.forward.normalized * agent.curSpeed;
                agent.transform.position += agent.Velocity * Time.deltaTime;
                _bodyRoll = -vFollowAngle.y;
            }
            base.UpdateMove();
        }
        protected override void UpdateRotate()
        {
            // Exact quaternion equality; the rotation state also ends once this frame's yaw step
            // covers the remaining angle.
            if (Equals(agent.transform.rotation, _curTargetRot))
            {
                ChangeState(EMovementState.eIdle);
                return;
            }

            agent.transform.rotation = _originRot;
            // _lookAtDir is the target point the callers pass to RotateTo, which builds
            // _curTargetRot from the direction to it.
            Vector3 vBoatDir = agent.transform.InverseTransformPoint(_lookAtDir);
            float fFollowAngle = Mathf.Atan2(vBoatDir.x, vBoatDir.z) * Mathf.Rad2Deg;
            Vector3 vFollowAngle = new Vector3(0, Mathf.DeltaAngle(_followAngle.y, fFollowAngle), 0);
            
            agent.curYawSpeed = IncrementTowards(agent.curYawSpeed, agent.AiBehaviourProperty.YawMaxAngularSpeed, agent.AiBehaviourProperty.YawAngularAcceleration);
            
            // The step is capped at curYawSpeed * deltaTime: 3° left at 120°/s and 0.02 s gives a
            // 2.4° step, so rotation ends on the following frame.
            float fRemainAngle = Mathf.Abs(vFollowAngle.y);
            vFollowAngle.y = Mathf.Min(Mathf.Abs(vFollowAngle.y), agent.curYawSpeed * Time.deltaTime) * Mathf.Sign(vFollowAngle.y);


            _followAngle += vFollowAngle;
            agent.transform.rotation = _originRot * Quaternion.Euler(0, _followAngle.y, 0);
            if (fRemainAngle <= agent.curYawSpeed * Time.deltaTime)
            {
                ChangeState(EMovementState.eIdle);
                return;
            }
            base.UpdateRotate();
        }

        /// <summary>
        /// A target exactly equal to the current one returns false without touching state;
        /// otherwise the target is stored before the base call.
        /// </summary>
        public override bool MoveTo(Vector3 targetPos, Action callback = null, bool movePatrol = true)
        {
            if (Equals(_curTargetPos, targetPos))
            {
                return false;
            }
            _roundaboutTimer.Stop();

            _curTargetPos = targetPos;
            
            base.MoveTo(targetPos, callback, movePatrol);

            return true;
        }

        public override void RotateTo(Vector3 targetPos)
        {
            // LookRotation takes the direction from the boat to targetPos; an exact match with the
            // current rotation leaves the state unchanged.
            Quaternion rot = Quaternion.LookRotation(targetPos - agent.transform.position);
            if (Equals(agent.transform.rotation, rot))
            {
                return;
            }

            _lookAtDir = targetPos;
            _curTargetRot = rot;
            ChangeState(EMovementState.eRotate);
        }
        #endregion

        /// <summary>
        /// Casts along the boat's forward for two bounding radii plus one frame of travel.
        /// RaycastAll returns hits unordered, so they are sorted nearest first and the nearest
        /// "ground" hit wins. The detour lasts as long as turning from forward to the reflected
        /// heading takes at maximum yaw speed: a head-on wall reflects at 180°, so at 90°/s the
        /// timer runs 2 s; with no positive yaw speed it runs 1 s.
        /// </summary>
        private bool CheckWall(Vector3 forward)
        {
            float dist = agent.boundingRadius * 2 + agent.curSpeed * Time.deltaTime;
            RaycastHit[] hitArr = Physics.RaycastAll(agent.transform.position, agent.transform.forward, dist);
            if (null != hitArr && hitArr.Length > 0)
            {
                Array.Sort<RaycastHit>(hitArr, (x, y) => Vector3.Distance(x.point, agent.transform.position).CompareTo(Vector3.Distance(y.point, agent.transform.position)));
                for (int i = 0; i < hitArr.Length; ++i)
                {
                    if (hitArr[i].transform.CompareTag("ground"))
                    {
                        _refectVector = Vector3.Reflect(forward, hitArr[i].normal);
                        _refectVector.Normalize();

                        float angle = Vector3.Angle(forward, _refectVector);

                        float time = 1;
                        if (agent.AiBehaviourProperty.YawMaxAngularSpeed > 0)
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


        #region 动画相关
        /// <summary>
        /// Bobs the mesh by up to 0.7 units on a sine with a period of about 2.1 s, while easing
        /// its position and rotation toward the agent at a rate of 7 per second.
        /// </summary>
        protected override bool PlayIdleMotion(float weight = 0)
        {
            float height = Mathf.Sin(Time.time * 3) * 0.7f;
            
            _meshObject.transform.position = Vector3.Lerp(_meshObject.transform.position,
                agent.transform.position + Vector3.up * height, 7 * Time.deltaTime);
            _meshObject.transform.rotation = Quaternion.Slerp(_meshObject.transform.rotation,
                agent.transform.rotation, 7 * Time.deltaTime);

            return base.PlayIdleMotion(weight);
        }

        protected override bool PlayMoveMotion(float weight = 0)
        {
            if (_meshObject == null)
            {
                return false;
            }
            // A yaw step of -0.6° gives a _bodyRoll of 0.6 and, at the default multiplier, 15° of
            // roll.
            Quaternion rotation = Quaternion.Euler(new Vector3(-MaxBodyPitch * 0.3f, 0, Mathf.Clamp(_bodyRoll * MaxBodyRoll, -25f, 25f)));
            _meshObject.transform.rotation = Quaternion.Slerp(_meshObject.transform.rotation, agent.transform.rotation * rotation, 7 * Time.deltaTime);
            return base.PlayMoveMotion(weight);
        }
        #endregion

        #region 内部方法实现

        /// <summary>
        /// Spreads the yaw change over half the time needed to cover dist at moveSpeed: 20 units at
        /// 10 units/s gives 1 s, so a 30° difference turns 0.6° in a 0.02 s frame. With dist or
        /// moveSpeed at or below 0.001 the time stays 0 and the whole difference is applied at
        /// once.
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
        }
        #endregion
    }
}
