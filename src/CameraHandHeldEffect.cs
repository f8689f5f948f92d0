using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// Sways the camera by a small Perlin-noise rotation each update, scaled by the hand-held table
    /// row.
    /// </summary>
    public class CameraHandHeldEffect : CameraEffact
    {
        private CameraHandHeldElem _Data;

        public override void Initialize( int index )
        {
            base.Initialize( index );
            _Data = Singleton<TableManager>.instance.camerahendheldmanager.FindIndex(index);
        }

        public override void Update()
        {
            // With no table row for the index, the effect stops itself on its first update.
            if ( _Data == null )
            {
                Stop();
                return;
            }

            float xOffset = Mathf.PerlinNoise( 0.0f, Time.time * _Data.SwaySpeed  );
            // The 100 second shift samples a different stretch of the noise so the two axes do not
            // move together.
            float yOffset = Mathf.PerlinNoise( 0.0f, ( Time.time + 100f ) * _Data.SwaySpeed );

            xOffset *= _Data.SwayAmount;
            yOffset *= _Data.SwayAmount;

            // The rotation adds up across frames because it is applied to the transform each
            // update rather than set.
            CameraManager._Instance._Camera.transform.Rotate( xOffset, yOffset, 0.0f );
        }

        public override void Stop()
        {
            base.Stop();
            // Rotating by zero leaves the transform unchanged; the accumulated sway is not undone
            // here.
            CameraManager._Instance._Camera.transform.Rotate( 0.0f, 0.0f, 0.0f );
        }
    }
}
