/*
 * Flies an artillery shell from its muzzle to a target point on an arc. OnFire fixes the start,
 * the target (offset by random AI spread), the direction and the total distance. Each FixedUpdate
 * advances a straight-line point along that direction and lifts the shell above it by a parabola
 * whose peak is the AI's trace height ratio. A muzzle effect loaded at fire time is switched on
 * once _Duration seconds have elapsed.
 */
using UnityEngine;

namespace TELRATO {
	public class ProjectileArtillery : Projectile {
		private float _fTotalDistance = 0.0f;
		private float _fTraceHeightRatio = 0.0f;

		private Vector3 vFixedMove = Vector3.zero;

        public string _firedFX = "fx_Tank_fire_smoke_01"; 
        public float _Duration = 0.3f;        

        private float _elapsedTime;
        private GameObject effect;

        public ProjectileArtillery() : base() { }

		public override void OnFire(WeaponBaseData weaponBaseData, AmmoData ammoData, Unit parentUnit, Vector3 vPos, Vector3 vDir, bool bSocketRight, float fAddEffectiveRange, int iAddDamageValue, Transform target = null) {
			base.OnFire(weaponBaseData, ammoData, parentUnit, vPos, vDir, bSocketRight, fAddEffectiveRange, iAddDamageValue, target);

			effect = Singleton<ResourceManager>.instance.LoadResource<GameObject>(_firedFX, true, true);
            if (effect != null)
            {
                effect.transform.position = parentUnit.transform.position;
                effect.SetActive(false);
            }

			_vStartPos = vPos;
			transform.position = vPos;
			// Target is read here, so a target must be set by this point.
			TargetPos = Target.position;

			AIAgent _ai = _parentUnit.agent;
			if (_ai != null) {
				_fTraceHeightRatio = _ai._fTraceHeightRatio;
				// Spread is applied before direction and distance are computed, so the arc ends at
				// the offset point.
				CalculateBulletSpread(_ai._bulletSpread);
			}

			_vDirection = (TargetPos - _vStartPos).normalized;
			_fTotalDistance = Vector3.Distance(_vStartPos, TargetPos);

			vFixedMove = _vStartPos;
		}

		protected override void PreCollisionCheck() {
			_eCollisionAttributeKind = ECollisionAttributeKind.Terrain;
		}

		protected override void FixedUpdate() {
			if (TSingleton<GameEnviroment>.instance.isPauseGame) {
				return;
			}

            if (effect != null && !effect.activeSelf)
            {
                // The effect timer runs before the death check, so it keeps counting while a dead
                // shell is being released.
                _elapsedTime += Time.fixedDeltaTime;
                if (_elapsedTime >= _Duration)
                {
                    effect.SetActive(true);
                }
            }
            
			if (death == true) {
				_fDeathTime += Time.fixedDeltaTime;
				Release();
				return;
			}

			TraceofDirectMove();

			if (_fAccumulateDistance >= _fTotalDistance) {
				_fCollisionRange = _fAccumulateDistance;
			}

			base.FixedUpdate();
		}

		float TraceHeight(Vector3 vStart, Vector3 vCurrent, float TraceHeight) {
			float d = Vector3.Distance(vStart, vCurrent);
			if (_fTotalDistance < 0.01f || _fTotalDistance < d) {
				return 0.0f;
			}

			// x runs from 0 to 2 over the flight and h = 1 - (x - 1)^2 peaks at 1 midway; at 25%
			// of the distance x = 0.5 and h = 0.75. Past the total distance the height is 0.
			float x = (d / _fTotalDistance) * 2.0f;
			float h = 1.0f - Utility.Pow2((x - 1.0f));

			return h * TraceHeight;
		}

		public void TraceofDirectMove() {
			// vFixedMove is the arc-free point along the line; the shell takes x and z from its
			// own position and y from this point plus the arc height.
			vFixedMove = vFixedMove + (_vDirection * _fVelocity * Time.fixedDeltaTime);
			float fMoveDistance = _fVelocity * Time.fixedDeltaTime;
			Vector3 nextPos = transform.position + _vDirection * fMoveDistance;
			float fTraceHeightFactor = TraceHeight(_vStartPos, vFixedMove, _fTraceHeightRatio);

			nextPos.y = vFixedMove.y + fTraceHeightFactor;

			transform.position = nextPos;
			_fAccumulateDistance = Vector3.Distance(_vStartPos, vFixedMove);
		}

		private void CalculateBulletSpread(Vector3 hitPoint) {
			Vector3 n = Vector3.zero;
			n.x = Random.Range(-hitPoint.x, hitPoint.x);
			n.y = Random.Range(-hitPoint.y, hitPoint.y);
			n.z = Random.Range(-hitPoint.z, hitPoint.z);
			TargetPos += n;
		}
	}
}
