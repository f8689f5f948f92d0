/*
 * Gives the camera a slow handheld sway. Each frame it samples Perlin noise over time, scales it
 * by the table row's SwayAmount, and rotates the shared camera by that many degrees of pitch and
 * yaw. Stop takes the current sway back out of the rotation.
 */
using UnityEngine;

namespace TELRATO
{
    public class CameraHandHeldEffect : CameraEffact
    {
        private CameraHandHeldElem _Data;
        private Quaternion _Applied = Quaternion.identity;

        public override void Initialize( int index )
        {
            base.Initialize( index );
            _Data = Singleton<TableManager>.instance.camerahendheldmanager.FindIndex(index);
        }

        public override void Update()
        {
            if ( _Data == null )
            {
                Stop();
                return;
            }

            // Both axes read the noise along one line. The 100 second shift makes yaw follow a
            // different stretch of it than pitch, and subtracting 0.5 centres each around zero.
            float xOffset = Mathf.PerlinNoise( 0.0f, Time.time * _Data.SwaySpeed  ) - 0.5f;
            float yOffset = Mathf.PerlinNoise( 0.0f, ( Time.time + 100f ) * _Data.SwaySpeed ) - 0.5f;

            xOffset *= _Data.SwayAmount;
            yOffset *= _Data.SwayAmount;

            // The previous frame's sway is removed before the new one is applied, so the
            // rotation does not add up across frames.
            Transform camTransform = CameraManager._Instance._Camera.transform;
            Quaternion sway = Quaternion.Euler( xOffset, yOffset, 0.0f );
            camTransform.rotation = camTransform.rotation * Quaternion.Inverse( _Applied ) * sway;
            _Applied = sway;
        }

        public override void Stop()
        {
            base.Stop();
            // The sway currently applied is undone here.
            Transform camTransform = CameraManager._Instance._Camera.transform;
            camTransform.rotation = camTransform.rotation * Quaternion.Inverse( _Applied );
            _Applied = Quaternion.identity;
        }
    }
}
