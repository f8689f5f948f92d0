/*
 * Moves an anti-ship projectile in two phases chosen by _bWater. Before reaching water it falls
 * along its launch heading with growing gravity. Afterward it travels at fixed speed along
 * _qBaseRot, steering toward a live target at water level when its ammo is guided. The move runs
 * before the base Projectile FixedUpdate, and a dead projectile is released instead of moved.
 */
using UnityEngine;

namespace TELRATO {
	public class ProjectileAntiShip : Projectile {
        /// <summary>
        /// Per-step travel distance, set in FixedUpdate and reused by UpdateMoveGuide.
        /// </summary>
        private float fMove = 0;

		public ProjectileAntiShip() : base() { }
		
		protected override void FixedUpdate() {
			if (TSingleton<GameEnviroment>.instance.isPauseGame) {
				return;
			}

			if (death == true) {
				_fDeathTime += Time.deltaTime;
				Release();
				return;
			}

			_fTime += Time.deltaTime;
            // Velocity 200 with a 0.02 s step gives 4 units, which is also added to the
            // accumulated distance.
            fMove = _ammoData._fLaunchMaxVelocity * Time.deltaTime;
			_fAccumulateDistance += fMove;

			if (_bWater == false) {
				UpdateMoveFall();
			}
			else {
				UpdateMoveGuide();
			}

			base.FixedUpdate();
		}
		
		private void UpdateMoveFall() {
            Vector3 move = _vXZDir;

            // Fall speed is moved toward _fGravityAccMaxValue using _fGravityAccBaseValue, then
            // applied as a per-step drop that is not scaled by time.
            _fVelocityGravity = Utility.IncrementTowards(_fVelocityGravity, _ammoData._fGravityAccMaxValue, _ammoData._fGravityAccBaseValue);

            move = _vXZDir * (_ammoData._fLaunchMaxVelocity * Time.deltaTime);
            move.y = -_fVelocityGravity;
            transform.position += move;
			// Keeping _vBasePos in step lets the water phase continue from where the fall ended.
			_vBasePos = transform.position;
        }

        private void UpdateMoveGuide()
        {
			if(_ammoData._eGuideSystemType == EGuideSystemType.Guide)
			{
				if (Target != null)
				{
                    // The unit check runs second, so it decides the status when both a projectile
                    // and a unit target are set.
                    int TargetStatus = 0;
                    if (_targetProj != null)
                        TargetStatus = _targetProj.death == true ? (int)ETargetStatus.Died : (int)ETargetStatus.Alive;
                    if (_targetUnit != null)
                        TargetStatus = _targetUnit.death == true ? (int)ETargetStatus.Died : (int)ETargetStatus.Alive;

                    if ((ETargetStatus)TargetStatus != ETargetStatus.Died)
                    {
                        Vector3 vPosition = Target.transform.position + _vGuideAccuracy;
                        // The aim point is flattened to the water height, so steering only changes
                        // heading toward the target plus its _vGuideAccuracy offset.
                        vPosition.y = GameManager.instance._fWaterHeight;

                        Vector3 vTargetDir = vPosition - _vBasePos;
                        vTargetDir.Normalize();

                        float _d = Vector3.Dot(vTargetDir, transform.forward);
                        // Angle in degrees between the current facing and the direction to the aim
                        // point.
                        float fDot = Mathf.Acos(_d) * Mathf.Rad2Deg;

                        if (fDot > 0.01f)
                        {
                            Quaternion moveVec = Quaternion.LookRotation(vTargetDir);
                            Vector3 projXZMove = _vXZDir;

                            //발사시 시작 형태
                            Quaternion projStartMove = Quaternion.LookRotation(projXZMove);
                            // Turning is capped at _fGuideTrackMaxDegree per second; at 90 deg/s
                            // and a 0.02 s step the cap is 1.8 degrees, so a 30 degree error gives
                            // f = 0.06 of the way from the current heading.
                            float rotationByDegreeLimitPerSec = Time.deltaTime * _ammoData._fGuideTrackMaxDegree;
                            float fApplyMaxRotation = fDot < rotationByDegreeLimitPerSec ? fDot : rotationByDegreeLimitPerSec;
                            float f = fApplyMaxRotation / fDot;

                            _qBaseRot = Quaternion.Lerp(projStartMove, moveVec, f);
                            transform.rotation = _qBaseRot;
                        }
                        // Saving the new heading makes the next step's turn start from here.
                        _vXZDir = transform.forward;
                        Vector3 moveForward = _qBaseRot * Vector3.forward;
                        _vBasePos += moveForward * fMove;
                        transform.position = _vBasePos;
                    }
                    else
                    {
                        // With the target dead, the projectile keeps its last heading in a
                        // straight line.
                        Vector3 moveForward = _qBaseRot * Vector3.forward;
                        _vBasePos += moveForward * fMove;
                        transform.position = _vBasePos;
                    }
				}
				else
				{
                    Vector3 moveForward = _qBaseRot * Vector3.forward;
                    _vBasePos += moveForward * fMove;
                    transform.position = _vBasePos;
                }
			}
			else
			{
                Vector3 moveForward = _qBaseRot * Vector3.forward;
                _vBasePos += moveForward * fMove;
                transform.position = _vBasePos;
            }


        }
	}
}
