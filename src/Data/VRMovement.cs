using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// The player's movement in VR. Moves as UserMovement (speeds, dodges, the death fall) and
    /// turns the gunship to the VR rig's yaw, since the stick turns the rig (GunshipRotateY) and
    /// the gunship flies where the rig looks. Also tracks the head's roll and the cockpit
    /// vibration.
    /// </summary>
    public class VRMovement : UserMovement
    {
        private bool _bUpdate = true;
        private VRCockpitVibration _vibration = new VRCockpitVibration();
        private bool _bHMDRollRead = false;
        private float _fLastHMDRoll = 0.0f;

        /// <summary>
        /// Head roll (degrees, signed) gathered since the reader last cleared it.
        /// </summary>
        public float PreRoll { get; set; }

        /// <summary>
        /// false stops the movement update (position, rotation, head roll) until set back.
        /// </summary>
        public void SetUpdate(bool bUpdate)
        {
            _bUpdate = bUpdate;
        }

        /// <summary>
        /// Drops every held move input, so nothing keeps driving the gunship (after a pause).
        /// </summary>
        public void Zero()
        {
            OnBoost(false);
            MoveNoneFB();
            MoveNoneLR();
            MoveNoneUD();
            _upAnalogue = 0.0f;
            _rightIntensity = 0.0f;
            _fTargetVerticalSpeed = 0.0f;
            PreRoll = 0.0f;
        }

        /// <summary>
        /// Keeps the cockpit vibrating for at least time seconds at full strength (boost held).
        /// </summary>
        public void UpdateVibrationDirect(float time)
        {
            if (_vibration.IsTimeOut())
            {
                return;
            }
            _vibration.SetVibration(time, 1.0f, 0.0f);
        }

        public override void StartVibration(float time, float intensity)
        {
            _vibration.SetVibration(time, intensity, 0.0f);
        }

        public override void StartVibration(float time, float intensity, float decay)
        {
            _vibration.SetVibration(time, intensity, decay);
        }

        public override void StopVibration()
        {
            _vibration.Stop();
        }

        public override bool IsVibrationStop
        {
            get { return !_vibration.IsTimeOut(); }
            set { if (value) _vibration.Stop(); }
        }

        public override void FixedUpdate()
        {
            if (TSingleton<GameEnviroment>.instance.isPauseGame == true)
                return;

            if (!_bUpdate)
                return;

            base.FixedUpdate();

            // The death fall owns the transform.
            if (movementEncoding == true)
                return;

            UpdateVRRotate();
            UpdateHMDRoll();
            _vibration.GetVibration();
        }

        private void UpdateVRRotate()
        {
            if (CameraManager._Instance == null || CameraManager._Instance._CameraVR == null)
                return;

            _fCurYaw = CameraManager._Instance._CameraVR.Yaw;
            transform.rotation = Quaternion.Euler(0.0f, _fCurYaw, 0.0f);
        }

        private void UpdateHMDRoll()
        {
            float fRoll = Utility.GetPtoN180Angle(Utility.GetHMDRoll().eulerAngles.z);
            if (_bHMDRollRead)
            {
                PreRoll += Mathf.DeltaAngle(_fLastHMDRoll, fRoll);
            }
            _fLastHMDRoll = fRoll;
            _bHMDRollRead = true;
        }
    }
}
