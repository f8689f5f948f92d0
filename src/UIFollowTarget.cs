/*
 * Places a RectTransform over a world-space target by projecting the target through the current
 * camera. The target point is then converted to an offset from the screen centre and scaled to the
 * HUD canvas reference resolution.
 */
using UnityEngine;
using TELRATO;

namespace TELRATO
{
    public class UIFollowTarget : MonoBehaviour
    {
        public Transform _Target;

        public Vector3 _Offset = new Vector3(0, 0, 0);

        [SerializeField]
        private RectTransform _rt;

        private void LateUpdate()
        {
            if (_Target == null) return;

			Camera cam = GetCurCamera();
			if (cam == null) return;

			// 스크린 Scale 비율을 여기서 계산함 .
			float rate = InGameUI.hudCanvasScaler.referenceResolution.x / Screen.width;
            var pos3d = cam.WorldToViewportPoint(_Target.position);
			var pos = cam.ViewportToScreenPoint(pos3d);
            // Screen coordinates start at the bottom-left, so subtracting half the screen makes
            // the centre the origin.
            pos.x -= Screen.width * 0.5f;
            pos.y -= Screen.height * 0.5f;
            pos.x *= rate;
            pos.y *= rate;
			
            _rt.anchoredPosition = pos + _Offset;
        }

        private Camera GetCurCamera()
        {
            if (CameraManager._Instance == null)
            {
                return null;
            }

            // In VR mode the centre-eye camera of the current VR camera is used.
            if (CameraManager._Instance.eCameraType == ECameraType.VR)
            {
                return ((VRCamera)CameraManager._Instance.CurrentCamera).centerEyeCamera;
            }
            else
            {
                return CameraManager._Instance._Camera;
            }
        }
    }
}
