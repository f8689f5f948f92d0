/*
 * Advances a bullet each physics step along its stored direction, with optional ballistic drop and
 * an optional corkscrew offset. With gravity on, forward speed decays toward zero and a per-step
 * downward offset grows up to a cap. The spiral path keeps an unrotated base position and places
 * the transform on a rotating radius around it, while the plain path moves the transform directly.
 * The base FixedUpdate runs last, after the new position is set.
 */
using UnityEngine;

namespace TELRATO
{
    public class ProjectileBullet : Projectile
    {
        protected override void FixedUpdate()
        {
            if (GameEnviroment.instance.isPauseGame)
            {
                return;
            }
            
            // 탄도 계산
            if (_bGravity)
            {
                // Forward speed loses the deceleration value per second and is clamped at zero, so
                // the bullet never reverses.
                _fVelocity -= _ammoData._fLaunchDecelerationValue * Time.fixedDeltaTime;

                if (_fVelocity < 0)
                {
                    _fVelocity = 0;
                }

                // _fVelocityGravity is subtracted from y once per step without another time
                // factor, so it is a per-step drop that grows by the gravity base value times the
                // step each time.
                _fVelocityGravity += _ammoData._fGravityAccBaseValue * Time.fixedDeltaTime;

                // The cap is also a per-step amount; for example, a max of 50 with a 0.02 s step
                // limits the drop to 1 unit per step.
                if (_fVelocityGravity > _ammoData._fGravityAccMaxValue * Time.fixedDeltaTime)
                {
                    _fVelocityGravity = _ammoData._fGravityAccMaxValue * Time.fixedDeltaTime;
                }
            }

            float fMove = _fVelocity * Time.fixedDeltaTime;

            _fAccumulateDistance += fMove;

            if (_ammoData._fFlightSpiralRadius != 0 && _ammoData._fFlightSpiralVelocity != 0)
            {
                _fRotZ += _ammoData._fFlightSpiralVelocity * Time.fixedDeltaTime;

                // Wrapping keeps the spiral angle inside (-360, 360) so it does not grow without
                // bound.
                if (_fRotZ >= 360.0f)
                {
                    _fRotZ -= 360.0f;
                }

                if (_fRotZ <= -360.0f)
                {
                    _fRotZ += 360.0f;
                }

                Quaternion qSpiralRot = Quaternion.Euler(0.0f, 0.0f, _fRotZ);

                Vector3 vDir = (_vDirection * fMove);                
                if (_bGravity)
                {
                    vDir.y -= _fVelocityGravity;
                }
                // Only the base position takes the forward and gravity movement; the spiral offset
                // is added on top of it.
                _vBasePos += vDir;

                if (_fCurRadius < _ammoData._fFlightSpiralRadius)
                {
                    // The radius grows by its full value per second, so it reaches full size in
                    // about one second; for example, radius 2 with a 0.02 s step grows 0.04 per
                    // step over 50 steps.
                    _fCurRadius += _ammoData._fFlightSpiralRadius * Time.fixedDeltaTime;
                    if (_fCurRadius > _ammoData._fFlightSpiralRadius)
                    {
                        _fCurRadius = _ammoData._fFlightSpiralRadius;
                    }
                }

                Vector3 vRadiusUp = Vector3.right * _fCurRadius;
                // The radius vector is spun by the spiral angle about local Z and then turned into
                // world space by _qBaseRot.
                Vector3 vSpiralPos = (_qBaseRot * (qSpiralRot * vRadiusUp));
                transform.position = _vBasePos + vSpiralPos;
            }
            else
            {
                Vector3 vDir = (_vDirection * fMove);
                if (_bGravity)
                {
                    vDir.y -= _fVelocityGravity;
                }
                transform.position += vDir;
            }

            if (_bGravity)
            {
                // With gravity, the nose is turned 10% of the way each step toward the movement
                // made since _vOldPos, so it follows the falling arc.
                Vector3 movement = transform.position - _vOldPos;
                Quaternion qTargetRot = Quaternion.LookRotation(movement);
                transform.rotation = Quaternion.Lerp(transform.rotation, qTargetRot, 0.1f);
            }

            base.FixedUpdate();
        }
    }
}
