/*
 * Owns the camera rigs and the one Unity Camera they share, and publishes itself through static
 * fields so effects can reach the current camera. Init maps a stage type to a rig type. SetCamera
 * then disables the other rigs, activates the chosen one, hands it the shared camera and turns
 * blur off. The remaining methods switch image effects on the shared camera's object and do
 * nothing when the component is missing. Init has to run before CurrentCamera is read, since
 * nothing else here sets it.
 */
using UnityEngine;

namespace TELRATO
{
    public class CameraManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so callers can check for a live manager before
        /// touching _Instance.
        /// </summary>
        public static bool _isExist = false;
        public static bool IsExist()
        {
            return _isExist;
        }

        public static CameraManager _Instance = null;


        /// <summary>
        /// The single Unity Camera. The handheld effect rotates its transform, and the image-effect
        /// methods look up components on its object.
        /// </summary>
        public Camera _Camera;

        public NormalCamera _CameraMain;
        public SpecialStageCamera _CameraSpecial;
        public VRCamera _CameraVR;

        public CameraBase _CurrentCamera;
        public CameraBase CurrentCamera
        {
            get { return _CurrentCamera; }
        }

        public ECameraType eCameraType;

        void Awake()
        {
            _isExist = true;
            _Instance = this;
        }

        void OnDestroy()
        {
            _isExist = false;
            _Instance = null;
        }

        public void Init( EStageType stageType )
        {
            // Special stages get the special rig. Every other stage type, listed or not, gets the
            // VR rig on GearVR or Daydream and the normal rig elsewhere.
            switch ( stageType )
            {
                case EStageType.Normal:
                case EStageType.Tutorial:
                case EStageType.PVP:
                default:
                    {
                        if( Framework.instance._platform == Framework.Platform.GearVR ||
                            Framework.instance._platform == Framework.Platform.Daydream )
                        {
                            eCameraType = ECameraType.VR;
                        }
                        else
                            eCameraType = ECameraType.Normal;
                    }
                    break;

                case EStageType.Special:
                    eCameraType = ECameraType.Special;
                    break;
            }
            SetCamera( eCameraType );
        }

        private void SetCamera( ECameraType type )
        {
            eCameraType = type;
            // A type outside these three cases deactivates nothing and leaves _CurrentCamera as it
            // was.
            switch ( type )
            {
                case ECameraType.Normal:
                    _CameraSpecial.gameObject.SetActive( false );
                    _CameraVR.gameObject.SetActive( false );
                    _CurrentCamera = _CameraMain;
                    break;

                case ECameraType.Special:
                    _CameraMain.gameObject.SetActive( false );
                    _CameraVR.gameObject.SetActive( false );
                    _CurrentCamera = _CameraSpecial;
                    break;

                case ECameraType.VR:
                    _CameraMain.gameObject.SetActive( false );
                    _CameraSpecial.gameObject.SetActive( false );
                    _CurrentCamera = _CameraVR;
                    break;
            }



            // The chosen rig may have been switched off by an earlier call with another type, so
            // it is re-enabled here.
            if ( false == _CurrentCamera.gameObject.activeSelf )
                _CurrentCamera.gameObject.SetActive( true );



            _CurrentCamera.AttachCamera( _Camera );

            SetBlurEnable( false );
        }

        public void AttachCamera( Transform parent )
        {
            // Reparenting is skipped until Init has picked a rig.
            if ( _CurrentCamera == null )
                return;

            _Camera.transform.SetParent( parent );
        }

        public void SetBlurEnable( bool enable )
        {
            if ( _Camera == null )
                return;

            UnityStandardAssets.ImageEffects.BlurOptimized blur = _Camera.gameObject.GetComponent< UnityStandardAssets.ImageEffects.BlurOptimized >();

            if ( blur == null )
                return;

            // Writes only on change, so repeated calls with the same value leave the component
            // untouched.
            if( blur.enabled != enable )
                blur.enabled = enable;
        }

        public void SetNoiseAndScratch( NoiseAndScratchElem elem )
        {
            // Copies the table row's grain and scratch settings. Visibility is handled separately
            // by NoiseAndScratchesVisible.
            UnityStandardAssets.ImageEffects.NoiseAndScratches noise = _Camera.gameObject.GetComponent< UnityStandardAssets.ImageEffects.NoiseAndScratches >();

            if ( noise != null )
            {
                noise.grainIntensityMin = elem.GrainIntenMin;
                noise.grainIntensityMax = elem.GrainIntenMax;
                noise.grainSize = elem.GrainSize;

                noise.scratchIntensityMin = elem.ScratchIntenMin;
                noise.scratchIntensityMax = elem.ScratchIntenMax;
                noise.scratchFPS = elem.FPS;
                noise.scratchJitter = elem.Jitter;
            }
        }

        public void NoiseAndScratchesVisible( bool visible )
        {
            UnityStandardAssets.ImageEffects.NoiseAndScratches noise = _Camera.gameObject.GetComponent< UnityStandardAssets.ImageEffects.NoiseAndScratches >();

            if ( noise == null )
                return;

            if( noise.enabled != visible )
                noise.enabled = visible;
        }
    }
}
