/*
 * Action task that plays a vehicle's death. On start it resets weapon and movement, reads the
 * unit's death-effect row and the five move-effect rows it names, and hangs the mesh under two
 * pivot transforms. Each update sets the pivots' rotations from elapsed time and moves the agent
 * away from the hit point and vertically through the Increase, Decrease and Fix velocity phases,
 * ray-casting each step against the Terrain and Water layers. Ground contact stops motion and ends
 * the action one second later; otherwise it ends at the row's LimitTime. OnStop restores the mesh
 * parent and hands the agent to AIAgentMgr.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
    [Category("★ TELRATO AI Actions")]
    public class VehicleDeathMotion : ActionTask<AIAgent>
    {
        #region enum
        /// <summary>
        /// Increase uses each move row's first-stage speed and time, and Decrease uses its second
        /// stage. Fix keeps forward speed at zero while the last vertical velocity from Decrease
        /// stays in effect.
        /// </summary>
        public enum EMoveType
        {
            Increase    = 0,
            Decrease,
            Fix,
        }
        #endregion

        #region field
        /// <summary>
        /// Death effect row for the owner's unit; while it is null, OnUpdate ends the action on its
        /// next call.
        /// </summary>
        private UnitDeathEffectElem     _UnitDeathEffectElem = null;
        private UnitMoveEffectElem      _ForwardMoveEffectElem = null;
        private UnitMoveEffectElem      _UpMoveEffectElem = null;
        private UnitMoveEffectElem      _PitchMoveEffectElem = null;
        private UnitMoveEffectElem      _YawMoveEffectElem = null;
        private UnitMoveEffectElem      _RollMoveEffectElem = null;
        private EMoveType               _eMoveType = EMoveType.Increase;
        /// <summary>
        /// Pivot for pitch and roll. The Y pivot below it carries yaw, and the mesh hangs under the
        /// Y pivot.
        /// </summary>
        private UnityEngine.Transform   _AddXZShaftObj = null;
        private UnityEngine.Transform   _AddYShaftObj = null;
        private UnityEngine.Transform   _meshObject = null;
        private StopWatchTimer          VelocityUp       = new StopWatchTimer();
        private StopWatchTimer          VelocityForward  = new StopWatchTimer();
        private UnityEngine.Vector3     _MoveDirection = UnityEngine.Vector3.zero;
        /// <summary>
        /// Seconds since the fall began. It is reset to zero on ground contact so it then counts
        /// the one-second hold.
        /// </summary>
        private float                   _fElapsedTime = 0.0f;
        private float                   _UpVelocity = 0.0f;
        private float                   _ForwardVelocity = 0.0f;
        private bool                    _bCollision = false;
        #endregion

        #region private function
        /// <summary>
        /// Reuses a transform with this name already found under the agent. Otherwise it creates
        /// one as the agent's child, placed at the BoxCollider's centre when there is one so the
        /// pivots turn around that point.
        /// </summary>
        private void CreateShaftObject(ref UnityEngine.Transform shaftObj, string name)
        {
            shaftObj = Utility.SearchHierarchyForTransform(agent.transform, name);

            if (shaftObj == null)
            {
                UnityEngine.GameObject CreateObj = new UnityEngine.GameObject(name);

                CreateObj.transform.SetParent(agent.transform);

                UnityEngine.BoxCollider _boxcolider = agent.GetComponent<UnityEngine.BoxCollider>();

                if (_boxcolider != null)
                {
                    CreateObj.transform.localPosition = _boxcolider.center;
                }

                shaftObj = CreateObj.transform;
            }
        }
        #endregion

        #region public function
        protected override void OnExecute()
        {
            base.OnExecute();

            agent.ResetWeapon();
            agent.ResetMovement();

            _meshObject = Utility.SearchHierarchyForTransform(agent.transform, "meshObject");

            // Without a meshObject child there is nothing to animate, so the action ends before
            // any lookups or pivot setup.
            if (_meshObject == null)
            {
                EndAction();
                return;
            }

            // With no Owner, no rows are looked up, no pivots are built and the mesh keeps its
            // parent.
            if (agent.Owner != null)
            {
                agent.Owner.DisplayDeathEffect();

                //죽는 방향 세팅
                _UnitDeathEffectElem = Singleton<TableManager>.instance.unitDeathEffect.FindIndex(agent.Owner.UnitIndex);
                if (_UnitDeathEffectElem != null)
                {
                    _ForwardMoveEffectElem = Singleton<TableManager>.instance.unitMoveEffect.FindIndex(_UnitDeathEffectElem.XZMoveId);
                    _UpMoveEffectElem = Singleton<TableManager>.instance.unitMoveEffect.FindIndex(_UnitDeathEffectElem.YMoveId);
                    _PitchMoveEffectElem = Singleton<TableManager>.instance.unitMoveEffect.FindIndex(_UnitDeathEffectElem.XRotatingId);
                    _YawMoveEffectElem = Singleton<TableManager>.instance.unitMoveEffect.FindIndex(_UnitDeathEffectElem.YRotatingId);
                    _RollMoveEffectElem = Singleton<TableManager>.instance.unitMoveEffect.FindIndex(_UnitDeathEffectElem.ZRotatingId);

                    // Example: an agent at (10, 5, 0) hit at (8, 3, 0) gives (0.71, 0.71, 0).
                    // After y is zeroed the vector is (0.71, 0, 0) and is not renormalised, so its
                    // length here is 0.71.
                    _MoveDirection = (agent.transform.position - agent.damageInfo.hitPoint).normalized; //우선 데미지 맞은 방향으로 일단 날아가게 정지
                    _MoveDirection.y = 0;   //변경되는 높이는 무시하기 위해 y 값 초기화

                    VelocityUp.Start(_UpMoveEffectElem.MaxTimeFst);
                    VelocityForward.Start(_ForwardMoveEffectElem.MaxTimeFst);
                }

                _eMoveType = EMoveType.Increase;

                CreateShaftObject(ref _AddXZShaftObj, "AddXZShaftObj");
                CreateShaftObject(ref _AddYShaftObj, "AddYShaftObj");

                // The chain becomes agent, XZ pivot, Y pivot, mesh, so yaw is applied inside pitch
                // and roll.
                if (_AddYShaftObj != null)
                {
                    _meshObject.SetParent(_AddYShaftObj);
                    _AddYShaftObj.SetParent(_AddXZShaftObj);
                }
            }
        }
        /// <summary>
        /// Puts the mesh back under the agent so it no longer follows the pivots, then registers
        /// the agent with AIAgentMgr as dead. A missing mesh skips only the reparenting.
        /// </summary>
        protected override void OnStop()
        {
            base.OnStop();

            if (agent != null)
            {
                if (_meshObject != null)
                {
                    _meshObject.SetParent(agent.transform);
                }

                Singleton<AIAgentMgr>.instance.AddDeathAgent(agent);
            }
        }

        /// <summary>
        /// Example: with LimitTime 3 the vehicle falls and turns for up to 3 seconds. If ground is
        /// hit at 2 seconds, motion stops there and the action ends 1 second later.
        /// </summary>
        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (_UnitDeathEffectElem != null)
            {
                _fElapsedTime += UnityEngine.Time.deltaTime;
                if (_bCollision)
                {                    
                    //충돌 했을때 버티는 시간
                    const float destroyTime = 1.0f;
                    if (_fElapsedTime >= destroyTime)
                    {
                        //시간이 지나면 Destroy
                        EndAction();
                    }
                }
                else
                {
                    UpdateDeathRotate();
                    UpdateDeathPosition();

                    if (_fElapsedTime >= _UnitDeathEffectElem.LimitTime)
                    {
                        //시간이 모자르면 Destroy
                        EndAction();
                    }
                }
            }
            else
            {
                EndAction();
            }
        }

        private void UpdateDeathRotate()
        {            
            // Angles come from total elapsed time through Utility.TimePerValue with each row's
            // MaxTimeFst and BaseRot, and they are assigned, not added, each frame.
            float DeathPitch = Utility.TimePerValue(_fElapsedTime, _PitchMoveEffectElem.MaxTimeFst, _PitchMoveEffectElem.BaseRot);
            float DeathYaw = Utility.TimePerValue(_fElapsedTime, _YawMoveEffectElem.MaxTimeFst, _YawMoveEffectElem.BaseRot);
            float DeathRoll = Utility.TimePerValue(_fElapsedTime, _RollMoveEffectElem.MaxTimeFst, _RollMoveEffectElem.BaseRot);

            if (_AddXZShaftObj != null)
            {
                _AddXZShaftObj.localRotation = UnityEngine.Quaternion.Euler(DeathPitch, 0, DeathRoll);
            }

            if (_AddYShaftObj != null)
            {
                _AddYShaftObj.localRotation = UnityEngine.Quaternion.Euler(0, DeathYaw, 0);
            }
        }

        private void UpdateDeathPosition()
        {
            //죽을때 모션
            switch (_eMoveType)
            {
                case EMoveType.Increase:
                    //마지막 이면
                    if (VelocityUp.IsTimedOut() && VelocityForward.IsTimedOut())
                    {
                        _eMoveType = EMoveType.Decrease;

                        _ForwardVelocity = _ForwardMoveEffectElem.MaxSpeedFst;
                        _UpVelocity = 0;
                        VelocityForward.Start(_ForwardMoveEffectElem.MaxTimeSnd);
                        VelocityUp.Start(_UpMoveEffectElem.MaxTimeSnd);
                    }
                    else
                    {
                        _ForwardVelocity = Utility.IncrementTowards(0.0f, _ForwardMoveEffectElem.MaxSpeedFst, VelocityForward.GetElapseTime(), _ForwardMoveEffectElem.MaxTimeFst);
                        _UpVelocity = Utility.IncrementTowards(_UpMoveEffectElem.MaxSpeedFst, 0.0f, VelocityUp.GetElapseTime(), _UpMoveEffectElem.MaxTimeFst);
                    }
                    break;
                case EMoveType.Decrease:
                    //마지막 이면
                    if (VelocityUp.IsTimedOut() && VelocityForward.IsTimedOut())
                    {
                        _eMoveType = EMoveType.Fix;
                        VelocityUp.Stop();
                        VelocityForward.Stop();
                        // Vertical velocity keeps the last Decrease value, so in Fix the vehicle
                        // goes on moving vertically at that rate.
                        _ForwardVelocity = 0;
                    }
                    else
                    {
                        _ForwardVelocity = Utility.IncrementTowards(_ForwardMoveEffectElem.MaxSpeedSnd, 0.0f, VelocityForward.GetElapseTime(), _ForwardMoveEffectElem.MaxTimeSnd);
                        _UpVelocity = Utility.IncrementTowards(0.0f, _UpMoveEffectElem.MaxSpeedSnd, VelocityUp.GetElapseTime(), _UpMoveEffectElem.MaxTimeSnd);
                        _UpVelocity = -_UpVelocity; //내려가는거기 때문에 음수로 변형
                    }
                    break;
                case EMoveType.Fix:
                    break;
            }

            //위치 재조정
            UnityEngine.Vector3 vPosition = agent.transform.position;
            // Example: direction (1, 0, 0), forward speed 20, upward speed -5 and deltaTime 0.02
            // move the agent 0.4 along x and 0.1 down.
            vPosition += _MoveDirection * _ForwardVelocity * UnityEngine.Time.deltaTime;
            vPosition += UnityEngine.Vector3.up * _UpVelocity * UnityEngine.Time.deltaTime;

            //위치 재조정했을때 Terrain에 접촉되면 죽음 그러지 않으면 그 위치로 업데이트
            UnityEngine.Vector3 vCrashPos;
            // The ray spans the whole step from the current position, so ground crossed within one
            // frame is still caught. On a hit the agent is placed at the contact point and the
            // one-second hold starts.
            if (!CheckGround(agent.transform.position, vPosition, out vCrashPos))
            {
                // No hit, move the character
                agent.transform.position = vPosition;
            }
            else
            {
                agent.transform.position = vCrashPos;
                _bCollision = true;
                _fElapsedTime = 0.0f;
            }            
        }

        /// <summary>
        /// Casts one ray along the step's length and reports a crash only when the nearest hit is
        /// on the Terrain or Water layer. Otherwise crashPos stays at start, and a zero-length step
        /// returns false without casting.
        /// </summary>
        private bool CheckGround(UnityEngine.Vector3 start, UnityEngine.Vector3 end, out UnityEngine.Vector3 crashPos)
        {
            crashPos = start;

            UnityEngine.Vector3 dir = end - start;
            if (dir.sqrMagnitude == 0)
                return false;

            // handles gravity
            UnityEngine.Ray ray = new UnityEngine.Ray(start, dir.normalized);
            if (UnityEngine.Physics.Raycast(ray, out UnityEngine.RaycastHit info, dir.magnitude))
            {
                if (info.collider.gameObject.layer == UnityEngine.LayerMask.NameToLayer("Terrain")
                   || info.collider.gameObject.layer == UnityEngine.LayerMask.NameToLayer("Water"))
                {
                    crashPos = info.point;
                    return true;
                }
            }

            return false;
        }

        #endregion
    }
}
