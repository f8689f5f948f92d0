/*
 * Animates the main camera's field of view for aim assist. Initialize finds the zoom row through
 * the camera-effect table. Each Play flips between zooming to its TargetFov and releasing to the
 * current camera's BaseFov, restarting the interpolator from the present FOV. Update applies the
 * interpolated value every frame until a release finishes, which stops the effect.
 */
using UnityEngine;

namespace TELRATO
{
    public class CameraAimAssistEffect : CameraEffact
    {
        private CameraZoomElem _CameraAimAssist;

        /// <summary>
        /// Starts as eOutter so that the first Play toggles to eInner and zooms in.
        /// </summary>
        private EAimState _eAimState = EAimState.eOutter;

        private FloatInterpolator _fovTimer = new FloatInterpolator();

        public enum EAimState
        {
            eNone,
            eInner,
            eOutter,
        }

        public override void Initialize(int index)
        {
            base.Initialize(index);

            _fovTimer.Reset();

            CameraEffectElem camEffect = Singleton<TableManager>.instance.cameramanager.FindIndex(index);
            if (camEffect != null)
            {
                _CameraAimAssist = Singleton<TableManager>.instance.camerazoommanager.FindIndex(camEffect.ZoomId);
            }
        }

        public override void Play()
        {
            base.Play();

            // Any state other than eInner, including eNone set through State, becomes eInner; only
            // eInner becomes eOutter.
            _eAimState = (_eAimState == EAimState.eInner) ? EAimState.eOutter : EAimState.eInner;

            switch (_eAimState)
            {
                case EAimState.eInner:
                    _fovTimer.Init(Camera.main.fieldOfView, _CameraAimAssist.TargetFov);
                    _fovTimer.Start(_CameraAimAssist.ChangeDurationSec);
                    break;
                case EAimState.eOutter:
                    _fovTimer.Init(Camera.main.fieldOfView, CameraManager._Instance.CurrentCamera.BaseFov);
                    _fovTimer.Start(_CameraAimAssist.ReleaseDurationSec);
                    break;
            }
        }

        public override void Stop()
        {
            base.Stop();
        }

        public override void Update()
        {
            if (_fovTimer.Update())
            {
                Camera.main.fieldOfView = _fovTimer.curValue;
            }
            else
            {
                // A finished zoom-in holds the target FOV and stays playing; only a finished
                // release marks the effect stopped.
                if (_eAimState == EAimState.eOutter)
                {
                    Stop();
                }
            }
        }

        public EAimState State
        {
            get { return _eAimState; }
            set { _eAimState = value; }
        }
    }
}
