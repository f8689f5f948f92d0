/*
 * Drives the scripted crash of a destroyed unit using rows from airCraftDeathEffectTable and
 * airCraft_MoveEffect. OnExecute resets weapons and movement and plays the destroy effect. It may
 * swap in a broken model, loads the death row for the unit's index plus six motion rows, disables
 * colliders, and records the start position and a left or right sign relative to the main camera.
 * Each OnUpdate spins the unit, moves a base point forward, sideways and downward, places the unit
 * on an orbit around that point, and raycasts along the frame's step to detect impact. Impact or
 * reaching LimitTime ends the task; OnStop shows the owner's death effect, registers the agent as
 * dead and returns the broken model.
 */
using UnityEngine;

namespace TELRATO.FSM
{
    /// <summary>
    /// 播放死亡动作
    /// </summary>
    public class PlayDeathMotion : ActionTask<AIAgent> 
    {
        /// <summary>
        /// Centre of the orbit; each frame it moves by the forward, side and downward drift.
        /// </summary>
        private Vector3 vBasePostion = Vector3.one;
        /// <summary>
        /// Accumulated orbit angle around the vertical axis, starting from identity.
        /// </summary>
        private Quaternion qBaseRotate = new Quaternion();

        protected AirCraftDeathEffectElem _DeathEffectElem = null;
        private AirCraft_MoveEffectElem _ForwardMoveEffectElem = null;
        private AirCraft_MoveEffectElem _UpMoveEffectElem = null;
        private AirCraft_MoveEffectElem _RightMoveEffectElem = null;
        private AirCraft_MoveEffectElem _YawMoveEffectElem = null;
        private AirCraft_MoveEffectElem _PitchMoveEffectElem = null;
        private AirCraft_MoveEffectElem _RevolutionElem = null;

        private GameObject goDestroyedModelPrefab = null;

        private string _DestroyEffectPrefab = string.Empty;

        private float _fCurYaw = 0.0f;
        private float _fCurPitch = 0.0f;

        /// <summary>
        /// Seconds since the crash began; set to LimitTime on impact.
        /// </summary>
        protected float _fElapsedTime = 0.0f;

		/// <summary>
		/// +1 or -1, chosen from the camera so that the side drift keeps to one screen direction
		/// for the whole fall.
		/// </summary>
		private int SignDirectiton = 1;

		/// <summary>
		/// True only after OnExecute has passed every early exit.
		/// </summary>
		protected bool isExecute = false;

		public PlayDeathMotion()
        {
        }

        protected override void OnExecute()
        {
			isExecute = false;


			base.OnExecute();

            agent.ResetWeapon();
            agent.ResetMovement();

            Unit u = agent.gameObject.GetComponent<Unit>();
            if (u == null)
            {
                EndAction();
                return;
            }

            _DestroyEffectPrefab = u.DestroyEffectPrefab;

			//播撞地面时的特效
            PlayDeathEffect(_DestroyEffectPrefab);

			//播断裂模型
			if (u.PrevChangeDestoryModel)
			{
				ChangeToDestoryModel ();
			}
				
			_DeathEffectElem = TableManager.instance.airCraftDeathEffectTable.Find(u.UnitIndex);
            // With no death row there is no motion data, so the task ends before the colliders are
            // touched.
            if (_DeathEffectElem == null)
            {
                EndAction();
                return;
            }

            var colllist = agent.Owner._Collider;
            if (colllist != null)
            {
                for (int i = 0, length = colllist.Length; i < length; i++)
                {
                    var coll = colllist[i];
                    if (coll != null)
                    {
                        coll.enabled = false;
                    }
                }
            }

           
            // Rows for forward (Z), up (Y) and side (X) drift, yaw and pitch spin, and the orbit.
            _ForwardMoveEffectElem = TableManager.instance.airCraft_MoveEffect.FindIndex( _DeathEffectElem.ZMoveId );
            _UpMoveEffectElem = TableManager.instance.airCraft_MoveEffect.FindIndex( _DeathEffectElem.YMoveId );
            _RightMoveEffectElem = TableManager.instance.airCraft_MoveEffect.FindIndex( _DeathEffectElem.XMoveId);
            _YawMoveEffectElem = TableManager.instance.airCraft_MoveEffect.FindIndex( _DeathEffectElem.YRotatingId );
            _PitchMoveEffectElem = TableManager.instance.airCraft_MoveEffect.FindIndex( _DeathEffectElem.XRotatingId);
            _RevolutionElem = TableManager.instance.airCraft_MoveEffect.FindIndex( _DeathEffectElem.RevolutionId );

            _fElapsedTime = 0.0f;

            vBasePostion = u.transform.position;
            qBaseRotate = Quaternion.identity;

			//判断死亡飞机是向左还是向右旋转
			Vector3 targetpos = (Camera.main.transform.position - agent.transform.position).normalized;
			Vector3 cross = Vector3.Cross(Camera.main.transform.forward, targetpos);
			SignDirectiton = cross.y < 0 ? -1 : 1;

			isExecute = true;

        }

		private void VisibleBody( bool visible )
		{
			Transform body = Utility.SearchHierarchyForTransform (agent.transform, "dum_Body");
			if (body != null) {
				Transform[] destroyMeshList = body.gameObject.GetComponentsInChildren<Transform> (true);
				for (int i = 0, length = destroyMeshList.Length; i < length; i++) {
					MeshRenderer renderer = destroyMeshList [i].GetComponent<MeshRenderer> ();
					if (renderer != null)
						renderer.enabled = visible;
				}
			} 
		}

		private void ChangeToDestoryModel()
		{
			Transform body = Utility.SearchHierarchyForTransform (agent.transform,"dum_Body");
			if( body != null && agent.Owner.DestroyedModelPrefab != null )
			{
				//将老的身体换成断裂的身体
				VisibleBody( false );

				goDestroyedModelPrefab = Singleton<ResourceManager>.instance.LoadResourceByObject<GameObject> ( agent.Owner.DestroyedModelPrefab, false );
				goDestroyedModelPrefab.transform.position = agent.transform.position;
				goDestroyedModelPrefab.transform.rotation = agent.transform.rotation;
				goDestroyedModelPrefab.transform.SetParent (body);
			}
		}

		/// <summary>
		/// Virtual, so derived tasks can replace the effect; it runs at the start and again on
		/// impact, and a failed load plays nothing.
		/// </summary>
		public virtual void PlayDeathEffect( string fxName )
		{
            GameObject go = ResourceManager.instance.LoadResource<GameObject>(fxName, true, true);
            if (go != null)
            {
				go.transform.position = agent.transform.position;
				go.transform.rotation = agent.transform.rotation;

				ParticleManager.instance.Add(go, false, false, true);
            }
		}


		protected override void OnStop()
        {
			base.OnStop();

            // The death effect is shown at stop, so it appears whether the task ended by impact,
            // by timeout or by an early exit.
            if ( agent != null )
            {
                if( agent.Owner != null )
                {
                    agent.Owner.DisplayDeathEffect();
                }
                Singleton<AIAgentMgr>.instance.AddDeathAgent( agent );
            }

			if (goDestroyedModelPrefab != null)
			{
				ResourceManager.ReturnObject (goDestroyedModelPrefab);
			}
		}

        /// <summary>
        /// 动作跟新
        /// </summary>
        protected override void OnUpdate()
        {
            base.OnUpdate();

            // Timeout is tested before time is advanced, so the last moving frame can pass
            // LimitTime by one deltaTime; e.g. LimitTime 3 and elapsed 2.99 gives one more step to
            // 3.01, and the task ends on the next update.
            if (_fElapsedTime >= _DeathEffectElem.LimitTime)
            {
                EndAction();
                return;
            }

            _fElapsedTime += Time.deltaTime;

            UpdateDeathRotate();

            Vector3 NewPostion = agent.transform.position;
           // The out parameter overwrites NewPostion with the orbit point.
           UpdateDeathPosition(out NewPostion);

            // 跟新死亡的位置 
            Vector3 crashPos;
            // The ray covers exactly this frame's step, so the unit stops at the hit point instead
            // of passing through the surface.
            if (!CheckGround(agent.transform.position, NewPostion, out crashPos))
            {
                agent.transform.position = NewPostion;
            }
            else
            {
                // 触地效果包 
                PlayDeathEffect(_DestroyEffectPrefab);

                agent.transform.position = crashPos;
                // Elapsed time is pinned to the limit so that any later update also ends.
                _fElapsedTime = _DeathEffectElem.LimitTime;
                EndAction();
            }
        }

        /// <summary>
        /// 更新Pitch   Yaw   Roll
        /// </summary>
        private void UpdateDeathRotate()
        {
            if (_YawMoveEffectElem != null)
            {
                // Yaw and pitch come from Utility.TimePerValue on the elapsed time; when a row is
                // missing, the previous value is kept.
                _fCurYaw = Utility.TimePerValue(_fElapsedTime, _YawMoveEffectElem.MaxTime, _YawMoveEffectElem.BaseRot);
            }

            if (_PitchMoveEffectElem != null)
            {
                _fCurPitch = Utility.TimePerValue(_fElapsedTime, _PitchMoveEffectElem.MaxTime, _PitchMoveEffectElem.BaseRot);
            }


            // Multiplying each frame applies these angles as per-frame increments about the local
            // axes, so the spin accumulates.
            agent.transform.rotation *= Quaternion.Euler(_fCurPitch, _fCurYaw, 0);
		}

        /// <summary>
        /// 更新位置
        /// </summary>
        private void UpdateDeathPosition(out Vector3 CurPos)
        {
            // The orbit angle grows by BaseRot degrees per second; e.g. BaseRot 90 at a deltaTime
            // of 0.02 adds 1.8 degrees.
            qBaseRotate *= Quaternion.Euler(0, _RevolutionElem.BaseRot * Time.deltaTime, 0.0f);

            // The orbit point uses the base position from before this frame's drift, so the drift
            // shows up one frame later.
            Vector3 vRevolutionPoint = vBasePostion;

            float fRadius = Utility.TimePerValue(_fElapsedTime, _RevolutionElem.MaxTime, _RevolutionElem.BaseRadius);
            // An offset of fRadius along the rotated right axis puts the unit on a circle around
            // the base point.
            vRevolutionPoint += (qBaseRotate * Vector3.right) * fRadius;

            // 飞机前进速度
            float fForwardSpeed = Utility.TimePerValue(_fElapsedTime, _ForwardMoveEffectElem.MaxTime, _ForwardMoveEffectElem.MaxSpeed);
            float fRightSpeed = Utility.TimePerValue(_fElapsedTime, _RightMoveEffectElem.MaxTime, _RightMoveEffectElem.MaxSpeed);
            float fUpSpeed = Utility.TimePerValue(_fElapsedTime, _UpMoveEffectElem.MaxTime, _UpMoveEffectElem.MaxSpeed);

            Vector3 vZMove = Vector3.zero;
			// Airplanes drift by their own forward vector, not scaled by speed; other units drift
			// opposite the current camera's forward at fForwardSpeed.
			if (agent.Owner.UnitType == EUnitType.Airplane) {
				vZMove = agent.transform.forward;
			} else {
				vZMove = -CameraManager._Instance.CurrentCamera.transform.forward * fForwardSpeed;
			}

			Vector3 vXMove = CameraManager._Instance.CurrentCamera.transform.right * SignDirectiton * fRightSpeed ;
            // The up row drives a downward drift.
            Vector3 vYMove = -Vector3.up * fUpSpeed;

            vBasePostion += vZMove + vXMove + vYMove;

            CurPos = vRevolutionPoint;
        }

        private bool CheckGround(Vector3 start, Vector3 end, out Vector3 crashPos)
        {
            crashPos = start;

            Vector3 delta = end - start;

            // A zero-length step has nothing to test, so no crash is reported.
            if( delta.sqrMagnitude == 0.0f ) return false;

            Ray ray = new Ray(start, delta.normalized);
            RaycastHit hitInfo;

            // Example: a step from (0,10,0) to (0,7,0) casts 3 units downward, and terrain at y 8
            // gives crashPos (0,8,0).
            if (Physics.Raycast(ray, out hitInfo, delta.magnitude))
            {
                int layer = hitInfo.collider.gameObject.layer;

                // Only these four layers count as ground; a hit on any other layer lets the unit
                // keep moving.
                if( layer == LayerMask.NameToLayer("Terrain")
                    || layer == LayerMask.NameToLayer("Water")
                    || layer == LayerMask.NameToLayer("Default")
                    || layer == LayerMask.NameToLayer("Static"))
                {
                    crashPos = hitInfo.point;
                    return true;
                }
            }

            return false;
        }


    }
}

/* eof */
