/*
 * Camera controller for a special stage, built on CameraBase. FixedUpdate turns yAngle and xAngle
 * input into rotation of m_CameraTargetRot, ignores values inside the deadzone, clamps both axes,
 * and moves a stored base rotation toward the target either smoothly or at once. LateUpdate writes
 * the base pose plus the additional offsets onto the transform, then clears additionalPos and
 * additionalRot. AttachCamera parents the given camera under a new CameraOffset child and, in VR
 * mode, adds the VR and world-space UI layers to its culling mask.
 */
namespace TELRATO
{
    using UnityEngine;

    public class SpecialStageCamera : CameraBase
    {
        [SerializeField]
        [Header("[Special Camera]")]
        public Vector3 DeathRot = new Vector3(0, 0, 30);
        public float DeathDistance = 15f;

        float yRot;
        float xRot;

        public override void Start()
        {
            base.Start();

            // Clears any offsets left by the base Start, so the first LateUpdate applies only the
            // stored local pose.
            additionalPos = Vector3.zero;
            additionalRot = Quaternion.identity;
            additionalRot2 = Quaternion.identity;
        }

        public override void Init()
        {
            // Records the current local pose as the base that LateUpdate adds offsets to;
            // FixedUpdate later replaces the rotation part.
            _originalLocalPos = transform.localPosition;
            _originalLocalRot = transform.localRotation;
        }

        private Vector3 _originalLocalPos;
        private Quaternion _originalLocalRot;

        public void FixedUpdate()
        {
            if (TSingleton<GameEnviroment>.instance.isPauseGame)
                return;

            // While Adjust is set, input is ignored and the stored rotation stays as it is.
            if (Adjust)
                return;

            yRot = yAngle;
            xRot = xAngle;

            if (Mathf.Abs(xRot) > deadzone)
            {
                // Input is scaled only after it clears the deadzone, and the pitch sign is flipped
                // before it is applied.
                xRot *= VerticalSensitivity;
                m_CameraTargetRot *= Quaternion.Euler(-xRot, 0f, 0f);
            }

            if (Mathf.Abs(yRot) > deadzone)
            {
                yRot *= HorizontalSensitivity;
                m_CameraTargetRot *= Quaternion.Euler(0f, yRot, 0f);
            }

            // clamp the rotation

            m_CameraTargetRot = ClampRotationAroundXAxis(m_CameraTargetRot);
            m_CameraTargetRot = ClampRotationAroundYAxis(m_CameraTargetRot);

            // Rebuilding from the forward vector with the default up axis removes any roll that
            // the combined rotations may have built up.
            Vector3 v = m_CameraTargetRot * Vector3.forward;
            m_CameraTargetRot.SetLookRotation(v);

            //CONTROLLER MOVE END

            if (smooth)
                _originalLocalRot = Quaternion.Slerp(_originalLocalRot, m_CameraTargetRot, smoothTime * Time.deltaTime);
            else
                _originalLocalRot = m_CameraTargetRot;
        }

        /// <summary>
        /// Limits yaw to within MaximumY degrees of zero by using the signed shortest difference
        /// from DeltaAngle. Example: with MaximumY 60, a y of 290 gives 70 and is set to 300, and a
        /// y of 70 gives -70 and is set to 60.
        /// </summary>
        public Quaternion ClampRotationAroundYAxis(Quaternion q)
        {
            Vector3 eulerValue = q.eulerAngles;

            float clampValue = Mathf.DeltaAngle(eulerValue.y, 0.0f);

            if (clampValue > MaximumY)
            {
                eulerValue.y = 360 - MaximumY;
                q.eulerAngles = eulerValue;
            }
            else if (clampValue < -MaximumY)
            {
                eulerValue.y = MaximumY;
                q.eulerAngles = eulerValue;
            }

            return q;
        }

        void LateUpdate()
        {
            // The offsets sit on top of the base pose for this frame only.
            transform.localPosition = _originalLocalPos + additionalPos;
            transform.localRotation = _originalLocalRot * additionalRot * additionalRot2;

            //초기화
            additionalPos = Vector3.zero;
            // additionalRot2 is not reset, so it persists between frames, while additionalPos and
            // additionalRot have to be set again every frame.
            additionalRot = Quaternion.identity;
        }

        public override void AttachCamera(Camera camera)
        {
            if (UIManager.instance.IsVRMode())
            {
                // The & 31 keeps the shift amount within the 32 bits of the culling mask.
                camera.cullingMask |= 1 << (LayerMask.NameToLayer("VR UI Radar") & 31);
                camera.cullingMask |= 1 << (LayerMask.NameToLayer("VR UI Weapon") & 31);
                camera.cullingMask |= 1 << (LayerMask.NameToLayer("VR UI HUD") & 31);
                camera.cullingMask |= 1 << (LayerMask.NameToLayer("VR UI Mission") & 31);

                camera.cullingMask |= 1 << (LayerMask.NameToLayer("WS UI") & 31);
                camera.cullingMask |= 1 << (LayerMask.NameToLayer("WS UI CORVED") & 31);
            }

            if (camera != null)
            {
                // Each call creates a new CameraOffset child, and its VRCameraOffest component
                // registers that child with GameManager.
                GameObject offset = new GameObject("CameraOffset");
                offset.transform.SetParent(transform);
                offset.transform.localPosition = Vector3.zero;
                offset.transform.localRotation = Quaternion.identity;
                offset.transform.localScale = Vector3.one;

                VRCameraOffest cameraOffset = offset.AddComponent<VRCameraOffest>();

                camera.transform.SetParent(offset.transform);
                _attachCamera = camera;
            }
        }

        /// <summary>
        /// Resets the base camera, makes sure the crosshair is shown, and zeroes the x component of
        /// the target rotation quaternion.
        /// </summary>
        public override void Zero()
        {
            base.Zero();

            if (InGameUI.crosshairUI != null && !InGameUI.crosshairUI.gameObject.activeSelf)
                InGameUI.crosshairUI.gameObject.SetActive(true);

            m_CameraTargetRot.x = 0.0f;

            float acc_z = UnityEngine.Input.acceleration.z;
            if (GameManager.instance.InversionOfControl)
                acc_z = -acc_z;
        }
    }
}
