/*
 * Flies a rocket toward a point picked at launch, either dropping under gravity or rising in an
 * arc and coming back down. OnFire runs the base setup, raycasts along the firing direction for
 * the nearest hit within range or uses the range end, and stores the total distance. Each step,
 * vFixedMove advances along the straight line, and the rocket's height is either that line plus a
 * parabola or the current height minus the gravity drop. Travelled distance is measured along the
 * straight line.
 */
using UnityEngine;

namespace TELRATO
{
    public class ProjectileRocket : Projectile
    {
        /// <summary>
        /// Launch-to-aim-point distance, set once in OnFire and used to shape the arc.
        /// </summary>
        private float _fTotalDistance;
        /// <summary>
        /// Position along the straight firing line without any arc, starting at the launch point.
        /// </summary>
        Vector3 vFixedMove = Vector3.zero;

        public override void OnFire(WeaponBaseData weaponBaseData, AmmoData ammoData, Unit parentUnit,
            Vector3 vPos, Vector3 vDir, bool bSocketRight, float fAddEffectiveRange, int iAddDamageValue, Transform target = null)
        {
            base.OnFire(weaponBaseData, ammoData, parentUnit, vPos, vDir, bSocketRight, fAddEffectiveRange, iAddDamageValue, target);
                   
            _vStartPos = vPos;
            transform.position = vPos;

            FireToTarget();

            _fTotalDistance = Vector3.Distance(_vStartPos, TargetPos);

            vFixedMove = _vStartPos;
        }

        private void FireToTarget()
        {
            // The mask excludes five named layers, and ~ inverts it so every other layer can be
            // hit.
            int iLayerMask = ~( (1 << LayerMask.NameToLayer("Boundary")) | (1 << LayerMask.NameToLayer("Player")) | (1 << LayerMask.NameToLayer("MissionArea")) | (1 << LayerMask.NameToLayer("TransparentFX")) 
                          | (1 << LayerMask.NameToLayer("DamageSphere")) );           

            RaycastHit[] hits = Physics.RaycastAll(_vStartPos, _vDirection, _ammoData._fEffectiveRange, iLayerMask);

            if (hits != null && hits.Length > 0)
            {
                float fMinValue = float.MaxValue;

                int length = hits.Length;
                // RaycastAll gives no ordering, so the loop finds the nearest hit point.
                for (int i = 0; i < length; ++i)
                {
                    float fResult = Vector3.Distance(_vStartPos, hits[i].point);
                    if (fResult < fMinValue)
                    {
                        fMinValue = fResult;
                        TargetPos = hits[i].point;
                    }
                }
            }
            else
            {
                // With no hit, the aim point is the end of the effective range.
                TargetPos = (_vStartPos + _vDirection * _ammoData._fEffectiveRange);
            }
        }

        protected override void FixedUpdate()
        {
            if (GameEnviroment.instance.isPauseGame)
            {
                return;
            }
            
            if (death)
            {
                _fDeathTime += Time.fixedDeltaTime;
                Release();
                return;
            }

            // 탄도 계산
            if (_bGravity)
            {
                _fVelocity -= _ammoData._fLaunchDecelerationValue * Time.fixedDeltaTime;

                if (_fVelocity < 0)
                {
                    _fVelocity = 0;
                }

                _fVelocityGravity += _ammoData._fGravityAccBaseValue * Time.fixedDeltaTime;

                if (_fVelocityGravity > _ammoData._fGravityAccMaxValue * Time.fixedDeltaTime)
                {
                    _fVelocityGravity = _ammoData._fGravityAccMaxValue * Time.fixedDeltaTime;
                }
            }

            TraceofDirectMove();

            base.FixedUpdate();
        }

        private float TraceHeight(Vector3 vStart, Vector3 vCurrent, float TraceHeight)
        {            
            float fDistance = Vector3.Distance(vStart, vCurrent);

            // No arc is added when the total distance is near zero or the rocket is past the aim
            // point.
            if (_fTotalDistance < 0.01f || _fTotalDistance < fDistance)
            {
                return 0;
            }

            float fRatio = (fDistance / _fTotalDistance) * 2;
            // fRatio runs 0 to 2 over the flight, so f is 0 at launch and at the aim point and 1
            // midway; for example, a total of 200 after 50 gives fRatio 0.5 and f 0.75, and a
            // height ratio of 0.1 lifts the rocket 15 units.
            float f = 1 - Utility.Pow2(fRatio - 1);

            return f * _fTotalDistance * TraceHeight;
        }

        public void TraceofDirectMove()
        {
            vFixedMove += _vDirection * _fVelocity * Time.fixedDeltaTime;

            float fMove = _fVelocity * Time.fixedDeltaTime;
            // X and z come from the current position plus this step's move; y is replaced below.
            Vector3 vMove = transform.position + (_vDirection * fMove);

            if (_bGravity)
            {
                // With gravity, y keeps the current height minus the per-step gravity drop.
                vMove.y -= _fVelocityGravity;
            }
            else
            {
                float fMoveY = TraceHeight(_vStartPos, vFixedMove, _ammoData._fTraceHeightRatio);
                // Without gravity, height is the straight-line y plus the arc offset.
                vMove.y = vFixedMove.y + fMoveY;
            }
            transform.position = vMove;
            // Travelled distance is measured along the straight line, not along the arc.
            _fAccumulateDistance = Vector3.Distance(_vStartPos, vFixedMove);
        }
    }
}
