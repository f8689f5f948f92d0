/*
 * Scripts a crash motion from table data. On execute it reads the unit's death effect row and six
 * movement rows from TableManager, plays the destroy effect, may swap in a destroyed model,
 * disables colliders, and records a start point and a sideways sign taken from the camera. Each
 * update adds elapsed time, applies yaw and pitch to the rotation, builds a new position from a
 * revolving offset around a drifting base point, and raycasts from the current position to the new
 * one. A Terrain or Water hit snaps to the hit point, plays the effect again and ends; otherwise
 * the action ends once LimitTime is reached.
 */
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using UnityEngine;

namespace TELRATO
{
	[Category("★ TELRATO AI Actions")]
	public class PlayDeathMotion : ActionTask<AIAgent>
    {
        /// <summary>
        /// Row found by the unit's UnitIndex; holds LimitTime and the ids of the six movement rows
        /// below.
        /// </summary>
        protected AirCraftDeathEffectElem _DeathEffectElem;

        private AirCraft_MoveEffectElem _ForwardMoveEffectElem;
        private AirCraft_MoveEffectElem _UpMoveEffectElem;
        private AirCraft_MoveEffectElem _RightMoveEffectElem;
        private AirCraft_MoveEffectElem _YawMoveEffectElem;
        private AirCraft_MoveEffectElem _PitchMoveEffectElem;
        private AirCraft_MoveEffectElem _RevolutionElem;
        /// <summary>
        /// Centre of the revolution; starts at the unit position and is pushed each frame by the
        /// forward, sideways and downward velocities.
        /// </summary>
        private Vector3 vBasePostion = Vector3.one;
        /// <summary>
        /// Accumulated revolution angle about world Y, reset to identity on execute.
        /// </summary>
        private Quaternion qBaseRotate = new Quaternion();
        private string _DestroyEffectPrefab = string.Empty;
        private GameObject goDestroyedModelPrefab;

        private float _fCurYaw;
        private float _fCurPitch;

        protected float _fElapsedTime;

        /// <summary>
        /// Set true only after every lookup and setup step in OnExecute has succeeded.
        /// </summary>
        protected bool isExecute;

        /// <summary>
        /// +1 or -1; multiplies the sideways drift along the camera's right vector, so the wreck
        /// drifts to one side or the other depending on where it sits in view.
        /// </summary>
        private int SignDirectiton = 1;

		public PlayDeathMotion()
		{
		}

        protected override void OnExecute()
        {
            // Cleared before any early EndAction so it stays false when setup is abandoned.
            isExecute = false;

            base.OnExecute();

            agent.ResetWeapon();
            agent.ResetMovement();

            Unit unit = agent.gameObject.GetComponent<Unit>();
            if (unit == null)
            {
                EndAction();
                return;
            }

            _DestroyEffectPrefab = unit.DestroyEffectPrefab;

            PlayDeathEffect(_DestroyEffectPrefab);
            // The destroyed model is swapped in at the start only when the unit asks for it.
            if (unit.PrevChangeDestoryModel)
            {
                ChangeToDestoryModel();
            }

            _DeathEffectElem = Singleton<TableManager>.instance.airCraftDeathEffectTable.Find(unit.UnitIndex);
            if (_DeathEffectElem == null)
            {
                EndAction();
                return;
            }

            // 충돌처리 off
            Collider[] collders = agent.Owner._Collider;

            if (collders != null)
            {
                for (int i = 0, count = collders.Length; i < count; ++i)
                {
                    if (collders[i] != null)
                        collders[i].enabled = false;
                }
            }

            _ForwardMoveEffectElem = Singleton<TableManager>.instance.airCraft_MoveEffect.FindIndex(_DeathEffectElem.ZMoveId);
            _UpMoveEffectElem = Singleton<TableManager>.instance.airCraft_MoveEffect.FindIndex(_DeathEffectElem.YMoveId);
            _RightMoveEffectElem = Singleton<TableManager>.instance.airCraft_MoveEffect.FindIndex(_DeathEffectElem.XMoveId);
            _YawMoveEffectElem = Singleton<TableManager>.instance.airCraft_MoveEffect.FindIndex(_DeathEffectElem.YRotatingId);
            _PitchMoveEffectElem = Singleton<TableManager>.instance.airCraft_MoveEffect.FindIndex(_DeathEffectElem.XRotatingId);
            _RevolutionElem = Singleton<TableManager>.instance.airCraft_MoveEffect.FindIndex(_DeathEffectElem.RevolutionId);

            _fElapsedTime = 0.0f;

            vBasePostion = unit.transform.position;
            qBaseRotate = Quaternion.identity;

            // vTrackingDir points from the agent toward the camera; the Y of its cross with the
            // camera forward tells which side of the view the agent is on, e.g. a negative Y gives
            // SignDirectiton -1.
            Vector3 vTrackingDir = (Camera.main.transform.position - agent.transform.position).normalized;

            Vector3 vTrackingCross = Vector3.Cross(Camera.main.transform.forward, vTrackingDir);

            SignDirectiton = (vTrackingCross.y < 0) ? -1 : 1;

            isExecute = true;
        }

        private void VisibleBody(bool visible)
        {
            Transform node = Utility.SearchHierarchyForTransform(agent.transform, "dum_Body");

            if (node != null)
            {
                var list = node.gameObject.GetComponentsInChildren<Transform>(true);

                for (int i = 0, count = list.Length; i < count; ++i)
                {
                    var meshRenderer = list[i].GetComponent<MeshRenderer>();

                    if (meshRenderer != null)
                    { 
                        meshRenderer.enabled = visible;
                    }
                }
            }
        }


        private void ChangeToDestoryModel()
        {
            Transform node = Utility.SearchHierarchyForTransform(agent.transform, "dum_Body");

            // Needs both the body node and a destroyed-model prefab; without either the original
            // body stays visible and nothing is loaded.
            if ((node != null) && agent.Owner.DestroyedModelPrefab != null)
            {
                VisibleBody(false);

                goDestroyedModelPrefab = Singleton<ResourceManager>.instance
                    .LoadResourceByObject<GameObject>(
                    agent.Owner.DestroyedModelPrefab, false);

                goDestroyedModelPrefab.transform.position = agent.transform.position;
                goDestroyedModelPrefab.transform.rotation = agent.transform.rotation;
                goDestroyedModelPrefab.transform.SetParent(node);
            }
        }

        /// <summary>
        /// Loads the effect by name and hands it to ParticleManager at the agent's position and
        /// rotation; a null load result is skipped.
        /// </summary>
        public virtual void PlayDeathEffect(string fxName)
        {
            GameObject goExplosion = Singleton<ResourceManager>.instance.LoadResource<GameObject>(fxName, true, true);
            if (goExplosion != null)
            {
                goExplosion.transform.position = agent.transform.position;
                goExplosion.transform.rotation = agent.transform.rotation;

                Singleton<ParticleManager>.instance.Add(goExplosion, false, false, true);
            }
        }

        protected override void OnStop()
        {
            base.OnStop();

            if (agent != null)
            {
                if (agent.Owner != null)
                    agent.Owner.DisplayDeathEffect();

                Singleton<AIAgentMgr>.instance.AddDeathAgent(agent);
            }

            // Only present when ChangeToDestoryModel actually loaded a model.
            if (goDestroyedModelPrefab != null)
            {
                ResourceManager.ReturnObject(goDestroyedModelPrefab);
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // Checked before this frame's delta is added, so the last move happens on the frame
            // that crosses LimitTime and the action ends on the next one.
            if (_fElapsedTime >= _DeathEffectElem.LimitTime)
            {
                EndAction();
                return;
            }

            _fElapsedTime += Time.deltaTime;

            UpdateDeathRotate();

            Vector3 vTargetPos = agent.transform.position;

            // 최종 타겟(이동)포지션 설정
            UpdateDeathPosition(out vTargetPos);

            // 지면 충돌 체크

            Vector3 CrashPos;
            // Tests the path from the current position to the new one for Terrain or Water before
            // moving.
            bool bCrash = CheckGround(agent.transform.position, vTargetPos, out CrashPos);

            if (!bCrash)
            {
                agent.transform.position = vTargetPos;
            }
            else
            {
                PlayDeathEffect(_DestroyEffectPrefab);

                agent.transform.position = CrashPos;
                // Pins elapsed time at the limit so the timeout check also holds if another update
                // runs before the action stops.
                _fElapsedTime = _DeathEffectElem.LimitTime;
                EndAction();
            }
        }

        /// <summary>
        /// Yaw and pitch come from Utility.TimePerValue using each row's MaxTime and BaseRot, and
        /// they are multiplied onto the current rotation every frame, so they act as per-frame
        /// increments and not as absolute angles.
        /// </summary>
        private void UpdateDeathRotate()
        {
            _fCurYaw = Utility.TimePerValue(_fElapsedTime, _YawMoveEffectElem.MaxTime, _YawMoveEffectElem.BaseRot);
            _fCurPitch = Utility.TimePerValue(_fElapsedTime, _PitchMoveEffectElem.MaxTime, _PitchMoveEffectElem.BaseRot);

            // Rotate
            agent.transform.rotation *= Quaternion.Euler(_fCurPitch, _fCurYaw, 0.0f);
        }
        

        /// <summary>
        /// The returned position is the base point plus an offset along the revolution direction;
        /// the base point moves only after that sum is taken, so this frame's velocity shows up in
        /// next frame's position.
        /// </summary>
        private void UpdateDeathPosition(out Vector3 CurPos)
        {
            // Revolution
            qBaseRotate *= Quaternion.Euler(0f, _RevolutionElem.BaseRot * Time.deltaTime, 0f);

            Vector3 vMyPos = vBasePostion;
            // With radius r the point sits r units from the base along the right axis rotated by
            // the accumulated revolution angle, which grows by BaseRot degrees per second.
            float fRevolutionRadius = Utility.TimePerValue(_fElapsedTime, _RevolutionElem.MaxTime, _RevolutionElem.BaseRadius);

            // Revolution Radius 적용
            vMyPos += qBaseRotate * Vector3.right * fRevolutionRadius;

            // Move Speed
            float f_ZfMaxSpeed = Utility.TimePerValue(_fElapsedTime, _ForwardMoveEffectElem.MaxTime, _ForwardMoveEffectElem.MaxSpeed);
            float f_XfMaxSpeed = Utility.TimePerValue(_fElapsedTime, _RightMoveEffectElem.MaxTime, _RightMoveEffectElem.MaxSpeed);
            float f_YfMaxSpeed = Utility.TimePerValue(_fElapsedTime, _UpMoveEffectElem.MaxTime, _UpMoveEffectElem.MaxSpeed);

            Vector3 v_ZfDir = Vector3.zero, v_XfRight = Vector3.zero, v_YfUp = Vector3.zero;
            

            // 정면 벡터
            if (agent.Owner.UnitType == EUnitType.Airplane)
            {
                v_ZfDir = agent.transform.forward;
            }
            else
            {
                // For units other than Airplane the forward push runs opposite the current
                // camera's view direction, scaled by the forward speed; airplanes use their own
                // transform forward as it is.
                v_ZfDir = -CameraManager._Instance.CurrentCamera.transform.forward * f_ZfMaxSpeed;
            }

            // 카메라 기준 얼마나 직진할 것인지

            v_XfRight = CameraManager._Instance.CurrentCamera.transform.right * (float)SignDirectiton
                                                    * (f_XfMaxSpeed);
            // Sinks along world -Y at the speed from the Up row.
            v_YfUp = -Vector3.up * (f_YfMaxSpeed);

            vBasePostion += (v_ZfDir + v_XfRight + v_YfUp) * Time.deltaTime;

            // CurPos
            CurPos = vMyPos;
        }

        /// <summary>
        /// Casts one ray from start toward end over exactly their distance; the nearest hit counts
        /// only if it is on the Terrain or Water layer, and then crashPos is the hit point. A
        /// zero-length move returns false and leaves crashPos at start.
        /// </summary>
        private bool CheckGround(Vector3 start, Vector3 end, out Vector3 crashPos)
        {
            crashPos = start;

            Vector3 dir = end - start;
            if (dir.sqrMagnitude == 0)
            {
                return false;
            }

            Ray ray = new Ray(start, dir.normalized);

            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, dir.magnitude))
            {
                if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Terrain")
                    || hit.collider.gameObject.layer == LayerMask.NameToLayer("Water"))
                {
                    crashPos = hit.point;

                    return true;
                }
            }

            return false;
        }
    }
}
