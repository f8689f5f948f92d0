/*
 * Holds cockpit tuning values on VRCockpitValue and a time-limited, decaying vibration curve in
 * VRCockpitVibration. It also holds VRController, which wires a VRMovement into the base
 * controller, sends boost commands and recenters yaw to the headset view. VRCockpitVibration is
 * polled: SetVibration starts it, and each GetVibration call advances its clock by the frame time.
 */
using UnityEngine;

public class VRCockpitValue : MonoBehaviour {


	public float MaxRoll;
	public float MaxPitch;
	public float MaxVertical;
    /// <summary>
    /// Header only adds a label above the following fields in the inspector.
    /// </summary>
    [Header("[Cockpit_Tracking]")]    // 콕핏 컨트롤
    public float CameraUpwardAngle = 10.0F;    // 초반 호버링 카메라 각도
    public float CameraDownwardAngle = 10.0F;    // 초반 호버링 카메라 각도
    public float CockpitTrackSpeed =0.35f; // 한프레임에 이만큼의 차이가 나면 타겟위치 설정
    public float CockpitUpwardValue = 35.0F; // 속도에 따른 탑승석의 적용각도
	public float CockpitDownwardValue = 35.0F;// 속도에 따른 탑승석의 적용각도

}

/// <summary>
/// VR컨트롤러 
/// 적용 오브젝트 VRController
/// </summary>

namespace TELRATO
{
    public class VRCockpitVibration
    {

        float _fTime = 0;
        float _fIntensity = 0;
        float _fElapsedTime = 0;
        float _fDecay = 0;

        bool _bStart = false;

        public VRCockpitVibration()
        {

        }
        public void SetVibration(float Time, float Intensity, float Decay)
        {
            _bStart = true;
            // Stored as a reciprocal so that GetVibration returns exactly Intensity when the
            // elapsed time is 0.
            _fIntensity = 1.0f / Intensity;
            _fDecay = Decay;
            _fTime = Time;
            _fElapsedTime = 0.0f;
        }

        public float GetVibration()
        {
            if (_bStart == false) return 0.0f;

            _fElapsedTime += Time.deltaTime;

            // Past the duration, the curve ends and returns 0, and it stays off until SetVibration
            // is called again.
            if (_fElapsedTime > _fTime)
            {
                _fElapsedTime = _fTime;
                _bStart = false;
                return 0.0f;
            }
            // Strength falls as 1 / (Decay * t + 1/Intensity); with Intensity 15 and Decay 10, t =
            // 0 gives 15 and t = 0.1 gives about 0.94.
            return 1.0f / (_fDecay * _fElapsedTime + _fIntensity);

        }

        public void Stop()
        {
            _bStart = false;
        }


        /// <summary>
        /// Returns true while a vibration is still running.
        /// </summary>
        public bool IsTimeOut()
        {
            return _bStart;
        }
    }

   


    [RequireComponent(typeof(TELRATO.ShipRotator))]
    public class VRController : Controller
    {

        public float _YawMaxAngle = 90.0f;
        public float _RollMinAngle = 5.0f;
        public float _RollMaxAngle = 45.0f;

        VRMovement _vrMovement;
   

        private bool _bUseBoost = false;
       

        public override void Start()
        {
            base.Start();
            _vrMovement = (VRMovement)base.GetComponent<VRMovement>();
            _pMovement = _vrMovement;

            // Death events from the movement component are forwarded to AnimCallback.
            if (_pMovement != null)
                ((VRMovement)_pMovement).DeathAction = (index, type) => AnimCallback(index, type);
        }


        public override void SetUseBoost(bool BBOOSTON)
        {
            // Every call with true resends Boost 1 and a short vibration, even when boost is
            // already on; Boost 0 is sent only on the change from on to off.
            if (BBOOSTON)
            {
                TSingleton<CommandManager>.instance.ExecuteCommand(TELRATO.Input.ECommand.Boost,1);
                ((VRMovement)_pMovement).UpdateVibrationDirect(0.02f);
            }

	          if (BBOOSTON == _bUseBoost) return;
            if (BBOOSTON == false)
              TSingleton<CommandManager>.instance.ExecuteCommand(TELRATO.Input.ECommand.Boost, 0);
			_bUseBoost = BBOOSTON;
        }


        public void VRRecenter()
        {
            Vector3 cameraDirection = CameraManager._Instance._CameraVR.centerEyeAnchor.forward;
            // Both directions are flattened onto the horizontal plane so only yaw changes; the
            // rotation from the object's forward to the gaze direction is then appended to the
            // local rotation.
            cameraDirection.y = 0.0f;
            cameraDirection.Normalize();

            Vector3 forward = this.transform.forward;
            forward.y = 0.0f;
            forward.Normalize();

            Quaternion q = Quaternion.FromToRotation(forward, cameraDirection);

            Quaternion quat = transform.localRotation;
            quat *= q;
            transform.localRotation = quat;
        }
    }
}
