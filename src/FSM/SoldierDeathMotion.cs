/*
 * Plays an infantry death in which the body is knocked away from the hit point, rises and falls
 * along table-driven velocity curves while tumbling, and settles onto the ground. OnExecute loads
 * the unitDeathEffect row for the owner's unit index and its five unitMoveEffect rows. It then
 * inserts two pivot transforms between the agent and its "meshObject", so pitch, roll and yaw turn
 * the mesh without rotating the agent. OnUpdate runs rotation and movement until a downward ray
 * finds terrain or water, then eases the outer pivot toward the surface alignment for one second.
 * OnStop resets the pivots, puts the mesh back under the agent and registers the agent as dead.
 */
using System;
using UnityEngine;
namespace TELRATO.FSM
{
	public class SoldierDeathMotion : ActionTask<AIAgent>
	{
        /// <summary>
        /// Velocity phases: Increase uses the rows' first speeds and times, Decrease uses the
        /// second ones, and Fix holds the last vertical speed with no forward motion.
        /// </summary>
        public enum EMoveType
        {
            Increase,
            Decrease,
            Fix
        }
        
		private UnitDeathEffectElem _UnitDeathEffectElem = null;
		private UnitMoveEffectElem _ForwardMoveEffectElem = null;
		private UnitMoveEffectElem _UpMoveEffectElem = null;
		private UnitMoveEffectElem _PitchMoveEffectElem = null;
		private UnitMoveEffectElem _YawMoveEffectElem = null;
		private UnitMoveEffectElem _RollMoveEffectElem = null;

        private EMoveType _eMoveType = EMoveType.Increase;

        /// <summary>
        /// Timers for the current phase of the vertical and horizontal velocity curves.
        /// </summary>
        StopWatchTimer VelocityUp = new StopWatchTimer();
        StopWatchTimer VelocityForward = new StopWatchTimer();

        /// <summary>
        /// Horizontal knock-back direction, pointing away from the hit point.
        /// </summary>
        Vector3     _MoveDirection = Vector3.zero;
        /// <summary>
        /// Outer pivot that carries pitch and roll; the ground ray also starts from it.
        /// </summary>
        Transform   _AddXZShaftObj = null;
        /// <summary>
        /// Inner pivot that carries yaw, parented under the outer pivot.
        /// </summary>
        Transform   _AddYShaftObj = null;
        Transform   _meshObject = null;
        float   _fElapsedTime = 0.0f;

        float _UpVelocity = 0.0f;
        float _ForwardVelocity = 0.0f;

        /// <summary>
        /// Set on ground contact; it switches OnUpdate to the settling step.
        /// </summary>
        bool    _bCollision = false;

        /// <summary>
        /// Target world rotation for the outer pivot after contact.
        /// </summary>
        Quaternion  _endRot = Quaternion.identity;

        /// <summary>
        /// Random +1 or -1 that mirrors the pitch and the contact alignment.
        /// </summary>
        int iRandomRot = 1;

		public SoldierDeathMotion()
        {
		}

        /// <summary>
        /// Reuses a child with that name when Utility.SearchHierarchyForTransform finds one, so
        /// repeated deaths add no duplicates; a new pivot is placed at the agent's BoxCollider
        /// centre when there is one.
        /// </summary>
        void CreateShaftObject( ref Transform shaftObj  , string name )
        {
            shaftObj = Utility.SearchHierarchyForTransform(agent.transform, name );
            if( shaftObj == null )
            {
                GameObject go = new GameObject(name);
                go.transform.SetParent(agent.transform);

                BoxCollider coll = agent.GetComponent<BoxCollider>();
                if (coll != null)
                {
                    go.transform.localPosition = coll.center;
                }
                shaftObj = go.transform;
            }
        }

		//这个是人物被杀死的方法
		protected override void OnExecute()
        {
            base.OnExecute();

            _bCollision = false;
            _fElapsedTime = 0.0f;
            // Cleared first, so if the owner is null or the lookup fails, OnUpdate sees null and
            // ends the task.
            _UnitDeathEffectElem = null;

            agent.ResetWeapon();
            agent.ResetMovement();

            if (agent.AiBehaviourProperty.UnitType != EUnitType.Infantry)
            {
                EndAction();
                return;
            }

            // Both pivots exist to rotate this mesh, so without it the task ends.
            _meshObject = Utility.SearchHierarchyForTransform(agent.transform, "meshObject");
            if (_meshObject == null)
            {
                EndAction();
                return;
            }

            if (agent.Owner != null)
            {
                agent.Owner.DisplayDeathEffect();

                _UnitDeathEffectElem = TableManager.instance.unitDeathEffect.FindIndex(agent.Owner.UnitIndex);
                if (_UnitDeathEffectElem != null)
                {
                    _ForwardMoveEffectElem = TableManager.instance.unitMoveEffect.FindIndex(_UnitDeathEffectElem.XZMoveId);
                    _UpMoveEffectElem = TableManager.instance.unitMoveEffect.FindIndex(_UnitDeathEffectElem.YMoveId);
                    _PitchMoveEffectElem = TableManager.instance.unitMoveEffect.FindIndex(_UnitDeathEffectElem.XRotatingId);
                    _YawMoveEffectElem = TableManager.instance.unitMoveEffect.FindIndex(_UnitDeathEffectElem.YRotatingId);
                    _RollMoveEffectElem = TableManager.instance.unitMoveEffect.FindIndex(_UnitDeathEffectElem.ZRotatingId);

                    // The y component is zeroed after normalizing; e.g. unit at (0,0,0) and hit at
                    // (-3,4,0) gives (0.6,-0.8,0), then (0.6,0,0), so hits from above push more
                    // weakly.
                    _MoveDirection = (agent.transform.position - agent.damageInfo.hitPoint).normalized;
                    _MoveDirection.y = 0.0f;

                    // Both timers start with the first-phase durations; Increase ends once both
                    // have timed out.
                    VelocityUp.Start( _UpMoveEffectElem.MaxTimeFst );
                    VelocityForward.Start(_ForwardMoveEffectElem.MaxTimeFst );
                }

                _eMoveType = EMoveType.Increase;

                // Integer Random.Range(0,2) returns 0 or 1, so each sign has an even chance.
                iRandomRot = UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1;

                CreateShaftObject(ref _AddXZShaftObj, "AddXZShaftObj");
                CreateShaftObject(ref _AddYShaftObj, "AddYShaftObj");

                // The resulting chain is agent, AddXZShaftObj, AddYShaftObj, meshObject, so yaw is
                // applied inside the pitch and roll frame.
                if (_AddYShaftObj != null)
                {
                    _meshObject.SetParent(_AddYShaftObj);
                    _AddYShaftObj.SetParent(_AddXZShaftObj);
                }


                // The settling target defaults to the agent's current rotation until contact
                // replaces it.
                _endRot = agent.transform.rotation;
            }

        }

		protected override void OnStop()
        {
			base.OnStop();

            if ( agent != null )
            {
                // Pivots are zeroed and left in place as children, where CreateShaftObject will
                // find them again.
                if (_meshObject != null)
                {
                    if (_AddXZShaftObj != null) _AddXZShaftObj.localRotation = Quaternion.identity;
                    if (_AddYShaftObj != null) _AddYShaftObj.localRotation = Quaternion.identity;
                    _meshObject.SetParent(agent.transform);
                }
                Singleton<AIAgentMgr>.instance.AddDeathAgent( agent );
            }
		}

        /// <summary>
        /// 动作跟新
        /// </summary>
		protected override void OnUpdate()
		{
            base.OnUpdate();

            if (_UnitDeathEffectElem != null )
            {
                _fElapsedTime += Time.deltaTime;

                // After contact, elapsed time counts the settling second, because it was reset to
                // 0 at contact.
                if (_bCollision)
                {
                    if (_fElapsedTime >= 1.0f)
                    {
                        EndAction();
                    }
                    else
                    {
                        // Each frame covers a deltaTime fraction of the remaining turn; at 60
                        // frames per second that is about two thirds of the turn after one second.
                        _AddXZShaftObj.rotation = Quaternion.Lerp(_AddXZShaftObj.rotation, _endRot, Time.deltaTime * 1.0f);
                    }
                }
                else
                {
                    UpdateDeathRotate();
                    UpdateDeathPosition();

                    // Checked after moving, so a unit still in the air at LimitTime ends where it
                    // is.
                    if (_fElapsedTime >= _UnitDeathEffectElem.LimitTime)
                    {
                        EndAction();
                        return;
                    }
                }
            }
            else
            {
                EndAction();
            }
        }

        /// <summary>
        /// 更新Pitch   Yaw   Roll
        /// </summary>
        private void UpdateDeathRotate()
        {
            // Each angle is recomputed from elapsed time and set as an absolute local rotation,
            // not added to the previous one.
            float fPitch = Utility.TimePerValue(_fElapsedTime, _PitchMoveEffectElem.MaxTimeFst, _PitchMoveEffectElem.BaseRot);
            fPitch *= iRandomRot;

            float fYaw = Utility.TimePerValue(_fElapsedTime, _YawMoveEffectElem.MaxTimeFst, _YawMoveEffectElem.BaseRot);
            float fRoll = Utility.TimePerValue(_fElapsedTime, _RollMoveEffectElem.MaxTimeFst, _RollMoveEffectElem.BaseRot);
            if (_AddXZShaftObj != null)
            {
                _AddXZShaftObj.localRotation = Quaternion.Euler(fPitch, 0.0f, fRoll);
            }
            if (_AddYShaftObj != null)
            {
                _AddYShaftObj.localRotation = Quaternion.Euler(0.0f, fYaw, 0.0f);
            }
        }

        private void UpdateDeathPosition()
        {
            //加速阶段
            switch( _eMoveType )
            {
                case EMoveType.Increase:
                    // Increase lasts until both timers time out; forward speed then jumps to
                    // MaxSpeedFst and vertical speed to 0, and both timers restart with the
                    // second-phase durations.
                    if( VelocityUp.IsTimedOut() && VelocityForward.IsTimedOut())
                    {
                        _eMoveType = EMoveType.Decrease;

                        _ForwardVelocity = _ForwardMoveEffectElem.MaxSpeedFst;
                        _UpVelocity = 0.0f;

                        VelocityForward.Start(_ForwardMoveEffectElem.MaxTimeSnd);
                        VelocityUp.Start(_UpMoveEffectElem.MaxTimeSnd);
                    }
                    else
                    {
                        // Forward speed eases between 0 and MaxSpeedFst, and vertical speed
                        // between MaxSpeedFst and 0, using Utility.IncrementTowards on each
                        // timer's elapsed time.
                        _ForwardVelocity = Utility.IncrementTowards(0.0f, _ForwardMoveEffectElem.MaxSpeedFst, VelocityForward.GetElapseTime(), _ForwardMoveEffectElem.MaxTimeFst);
                        _UpVelocity = Utility.IncrementTowards(_UpMoveEffectElem.MaxSpeedFst, 0.0f, VelocityUp.GetElapseTime(), _UpMoveEffectElem.MaxTimeFst );
                    }
                    break;
                case EMoveType.Decrease:
                    if( VelocityUp.IsTimedOut() && VelocityForward.IsTimedOut())
                    {
                        _eMoveType = EMoveType.Fix;

                        VelocityUp.Stop();
                        VelocityForward.Stop();

                        // Fix keeps the last vertical speed, so the body keeps sinking until the
                        // ground check succeeds.
                        _ForwardVelocity = 0.0f;
                    }
                    else
                    {
                        _ForwardVelocity = Utility.IncrementTowards(_ForwardMoveEffectElem.MaxSpeedSnd, 0.0f, VelocityForward.GetElapseTime(), _ForwardMoveEffectElem.MaxTimeSnd);
                        // Negated, so in the second phase the body moves downward.
                        _UpVelocity = -Utility.IncrementTowards(0.0f, _UpMoveEffectElem.MaxSpeedSnd, VelocityUp.GetElapseTime(), _UpMoveEffectElem.MaxTimeSnd);
                    }
                    break;
            }

            Vector3 CurPos = agent.transform.position;

            CurPos += (_MoveDirection * _ForwardVelocity) * Time.deltaTime;
            CurPos += (Vector3.up * _UpVelocity) * Time.deltaTime;

            // Ground is tested only after the rising phase, so contact during Increase is never
            // detected.
            if (_eMoveType == EMoveType.Decrease ||
                _eMoveType == EMoveType.Fix )
            {
                // 处理碰撞
                Vector3 hitPos;
                Vector3 normal;

                // The ray goes 0.5 units straight down from the outer pivot; with no hit, the move
                // is applied.
                if ( !CheckGround(_AddXZShaftObj.position, -Vector3.up, out hitPos, out normal))
                {
                    agent.transform.position = CurPos;
                    return;
                }

                // On contact this frame's move is not applied; the target faces along the surface
                // normal, with its up axis from the cross of the signed normal and the pivot's
                // right axis.
                Vector3 vCross = Vector3.Cross( normal * iRandomRot , _AddXZShaftObj.right );
                _endRot = Quaternion.LookRotation(normal, vCross);
                _bCollision = true;
                // Elapsed time restarts so the settling lasts one second.
                _fElapsedTime = 0.0f;
            }
            else
            {
                agent.transform.position = CurPos;
            }
        }

        private bool CheckGround(Vector3 start, Vector3 dir, out Vector3 crashPos, out Vector3 normal)
        {
            crashPos = start;
            normal = Vector3.zero;

            Ray ray = new Ray(start, dir );

            RaycastHit hitInfo;
            if (Physics.Raycast(ray, out hitInfo, 0.5f))
            {
                // Only Terrain and Water count as ground here.
                if (hitInfo.collider.gameObject.layer == LayerMask.NameToLayer("Terrain") ||
                    hitInfo.collider.gameObject.layer == LayerMask.NameToLayer("Water"))
                {
                    crashPos = hitInfo.point;
                    normal = hitInfo.normal;
                    return true;
                }
            }

            return false;
        }
	}
}
