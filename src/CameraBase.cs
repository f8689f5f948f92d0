using UnityEngine;
#if INPUT_MANAGER 
using InControl;
#endif

namespace TELRATO
{
    #region Base

    public class CameraBase : MonoBehaviour
    {
        [HideInInspector]
        public Quaternion m_CameraTargetRot;

        [HideInInspector]
        public GameObject pTarget;
        [HideInInspector]
        public Camera _attachCamera;
        protected CameraEffectImp _effectImp = null;
        protected CameraZoomElem _CameraAimAssist;

        [Header("[Camera Base]")]
        public bool smooth = false;
        public float smoothTime = 20.0f;

        public float deadzone = 0.05f;

        public float BaseFov = 60;
        [HideInInspector]
        public float HorizontalSensitivity = 5.0f;
        [HideInInspector]
        public float VerticalSensitivity = 1.0f;

        public float _fDefalutPitch = 17.5f;
        [HideInInspector]
        public Vector3 _vDefaultPos = new Vector3(2.5f, 8.0f, -18.0f);

        public float xAngle { get; set; }
        public float yAngle { get; set; }
        [HideInInspector]
        public virtual bool Adjust { get; set; }

        public Vector3 additionalPos { get; set; }
        public Quaternion additionalRot { get; set; }
        public Quaternion additionalRot2 { get; set; }

        public float AimAssistToRotateSpeedRev = 0.1f;
        public float AimAssistReleaseH = 0.125f;
        public float AimAssistReleaseV = 0.2f;

        public float AimAssistCoolTime = 0.1f;

        public float AimAssistRange = 300.0f;
        public float AimAssistLimitPitch = 45.0f;
        public float AimAssistLimitYaw = 5.0f;
        public float AssistSensitivity = 0.5f;

        public int EffectAimAssist = 5;
        public int EffectUserDestory = 3;
        public int EffectHPHult = 2;
        public int EffectHandHeld = 6;
        public int EffectBoost = 4;
        public int EffectBoostShake = 2;
        public int EffectBoostShakeLoop = 1;
        public int EffectDamege = 2;
		
        public float FullTiltHorizontal = 40.0f;
        public float FullTiltVertical = 40.0f;

        [HideInInspector]
        public float FullTiltHorizontalCalc = 40.0f;

        [HideInInspector]
        public float FullTiltVerticalCalc = 40.0f;

        public float MinimumX = -40.0f;
        public float MediumX = 10f;
        public float MaximumX = 45.0f;
        public float MaximumY = 45.0f;

        public bool MouseLock { get; set; }

        public virtual void Start()
        {
            FullTiltHorizontalCalc = FullTiltHorizontal;
            FullTiltVerticalCalc = FullTiltVertical;
            _effectImp = gameObject.GetComponent<CameraEffectImp>();
            if (_effectImp == null)
            {
                _effectImp = gameObject.AddComponent<CameraEffectImp>();
            }
        }
        public virtual void Init()
        {
        }

        public virtual void Update() { }

        public virtual void PlayEffect(int index)
        {
            if (_effectImp == null)
                return;
            _effectImp.PlayEffect(index);
        }

        public void StopEffect(int index)
        {
            if (_effectImp == null)
                return;
            _effectImp.StopEffect(index);
        }

        public void ClearEffect()
        {
            if (_effectImp == null)
                return;
            _effectImp.ClearEffect();
        }

        public virtual void Zero()
        {
            InputManager.instance.Zero();
        }

        public virtual Vector3 GetEulerAngles()
        {
            return transform.eulerAngles;
        }


        protected bool IsAimAssist()
        {
            if (InGameUI.crosshairUI != null && InGameUI.crosshairUI.IsAimAssistStatus)
            {
                return true;
            }
            return false;
        }

        protected bool IsAimTarget()
        {
            if (InGameUI.crosshairUI != null &&
                InGameUI.crosshairUI.Target)
            {
                if (Mathf.Abs(xAngle) > AimAssistReleaseV ||
                    Mathf.Abs(yAngle) > AimAssistReleaseH)
                {
                    InGameUI.crosshairUI.Release();
                }
                return true;
            }
            return false;
        }

        public virtual void AttachCamera(Camera camera)
        {
            if (camera == null)
            {
                return;
            }

            _attachCamera = camera;
            camera.transform.SetParent(transform);
        }

        public Camera GetCamera()
        {
            return _attachCamera;
        }

        public virtual void Clear()
        {
        }

        #region RotationClamp

        protected Quaternion ClampRotationAroundXAxis(Quaternion q)
        {
            Vector3 angles = q.eulerAngles;

            float angleX = Mathf.DeltaAngle(angles.x, 0.0f);

			if (angleX > MaximumX)
			{
				angles.x = 360 - MaximumX;
				q.eulerAngles = angles;
			}
			else if(angleX < MinimumX)
			{
				angles.x = 360 - MinimumX;
				q.eulerAngles = angles;
			}

            return q;
        }

        #endregion RotationClamp
    }

    #endregion Base
}
