/*
 * Animates the main camera's field of view for a boost. The zoom row is looked up directly by the
 * effect index. The first Play interpolates toward its TargetFov, the next Play interpolates back
 * to the current camera's BaseFov, and Update applies each step. When that return run finishes,
 * Update resets the state to eNone and Stop snaps the FOV to BaseFov.
 */
using UnityEngine;

namespace TELRATO
{
    public class CameraBoostEffect : CameraEffact
    {
        public enum EBoostState
        {
            eNone,
            eOutter,
            eInner,
        }

        /// <summary>
        /// eOutter means the zoom toward TargetFov is running or held; eInner means the return
        /// toward BaseFov is running.
        /// </summary>
        private EBoostState _boostState;

        private CameraZoomElem _CameraBoost;

        private FloatInterpolator _fovTimer = new FloatInterpolator();

        public override void Initialize(int index)
        {
            base.Initialize(index);

            _boostState = EBoostState.eNone;

            _fovTimer.Reset();

            _CameraBoost = Singleton<TableManager>.instance.camerazoommanager.FindIndex(index);
        }

        public override void Play()
        {
            // With no zoom row for this index the effect stops at once, and the overridden Stop
            // also resets the FOV to BaseFov.
            if (_CameraBoost == null)
            {
                Stop();
                return;
            }

            // A Play while not in eOutter, either eNone or a return still in progress, starts a
            // new zoom from the current FOV, so an unfinished release continues smoothly into the
            // zoom.
            if (_boostState != EBoostState.eOutter)
            {
                _boostState = EBoostState.eOutter;

                if (Singleton<CampaignManager>.instance.StageType != EStageType.Special)
                {
                    _fovTimer.Init(Camera.main.fieldOfView, _CameraBoost.TargetFov);
                    _fovTimer.Start(_CameraBoost.ChangeDurationSec);
                }
                else
                {
                    _fovTimer.Init(Camera.main.fieldOfView, _CameraBoost.TargetFov);
                    _fovTimer.Start(_CameraBoost.ChangeDurationSec);
                }
            }
            else if (_boostState == EBoostState.eOutter)
            {
                _boostState = EBoostState.eInner;
                _fovTimer.Init(Camera.main.fieldOfView, CameraManager._Instance.CurrentCamera.BaseFov);
                _fovTimer.Start(_CameraBoost.ReleaseDurationSec);
            }
        }

        public override void Stop()
        {
            base.Stop();
            Camera.main.fieldOfView = CameraManager._Instance.CurrentCamera.BaseFov;
        }

        public override void Update()
        {
            if (_fovTimer.Update())
            {
                if (Camera.main != null)
                {
                    Camera.main.fieldOfView = _fovTimer.curValue;
                }
            }
            else
            {
                if (_boostState == EBoostState.eInner)
                {
                    _boostState = EBoostState.eNone;
                    Stop();
                }
            }
        }
    }
}
