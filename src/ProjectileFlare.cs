/*
 * Drops a flare under gravity while its sideways push fades out over the guide interval. Each step
 * moves a stored base position and places the transform on it, and the object is returned to the
 * resource pool once it falls below y = -10. Once dead, the flare only counts death time and calls
 * Release.
 */
using UnityEngine;

namespace TELRATO
{
    public class ProjectileFlare : Projectile
    {
        protected override void FixedUpdate()
        {
            if (GameEnviroment.instance.isPauseGame)
            {
                return;
            }
            
            if (death)
            {
                _fDeathTime += Time.deltaTime;
                Release();
                return;
            }

            _fTime += Time.deltaTime;
          
            // Vertical speed loses gravity times the frame time each step, so the flare's climb
            // slows and turns into a fall.
            _fVerticalSpeed -= _ammoData._fGravityAccBaseValue * Time.deltaTime;
            float fMove = _fVerticalSpeed * Time.deltaTime;

            // 초반에만 Guide
            float fVelocityReduction = 0.0f;
            float fValue = 0.0f;
            if (_fTime <= _ammoData._fGuideTimeInterval)
            {
                fValue = _fTime / _ammoData._fGuideTimeInterval;
                // The sideways speed falls linearly to zero over the interval; for example, an
                // interval of 1 s at 0.25 s gives 75% of _fHorizontalSpeed, and after the interval
                // it is zero.
                fVelocityReduction = (1.0f - fValue) * _fHorizontalSpeed;
            }

            Vector3 vMove = _vXZDir * (fVelocityReduction * Time.deltaTime);
            vMove.y = fMove;

            // Distance counts the full step length, both sideways and vertical.
            _fAccumulateDistance += vMove.magnitude;
            _vBasePos += vMove;
            transform.position = _vBasePos;

            // The object goes back through ResourceManager.ReturnObject; this class does not call
            // the base FixedUpdate.
            if (_vBasePos.y < -10)
                ResourceManager.ReturnObject(gameObject);

        }
    }
}
