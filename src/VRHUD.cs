using UnityEngine;
using TELRATO;
#if UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#else
#endif

namespace TELRATO
{
    public class VRHUD : MonoBehaviour
    {
        #region Instance
        public static VRHUD _instance = null;

        private void Awake()
        {
            _instance = this;

            _iLayerMask = ~(1 << LayerMask.NameToLayer("Boundary") | 1 << LayerMask.NameToLayer("VR UI HUD") | 1 << LayerMask.NameToLayer("DamageSphere"));
        }

        private void OnDestroy()
        {
            _instance = null;
        }
        #endregion

        private VRCamera _vrCamera = null;
        private Transform _tfCenterCamera;

        private int _iLayerMask = 0;
        private float _fScale = 1000;

        private void Start()
        {
            if (Framework.instance._platform == Framework.Platform.GearVR ||
                Framework.instance._platform == Framework.Platform.Daydream)
            {
                if (CampaignManager.instance.StageType != EStageType.Special)
                {
                    _vrCamera = CameraManager._Instance._CameraVR;
                    _tfCenterCamera = _vrCamera.centerEyeAnchor;

                    transform.SetParent(_tfCenterCamera, true);
                    transform.localPosition = new Vector3(0, 0, _fScale);
                    transform.localRotation = Quaternion.identity;
                }
            }
        }

        private	void Update()
        {
            // GearVR, Daydream
            if (Framework.instance._platform == Framework.Platform.GearVR ||
                Framework.instance._platform == Framework.Platform.Daydream)
            {
                if (CampaignManager.instance.StageType != EStageType.Special)
                {
                    Vector3 vCameraPos = CameraManager._Instance._CameraVR.centerEyeAnchor.position;

                    Ray ray = new Ray(vCameraPos, CameraManager._Instance._CameraVR.centerEyeAnchor.forward);
                    var hits = Physics.RaycastAll(ray, 1000, _iLayerMask);

                    float fNearest = 1000;

                    if (null != hits &&
                        hits.Length > 0)
                    {
                        for (int i = 0; i < hits.Length; ++i)
                        {
                            if (fNearest > hits[i].distance)
                            {
                                fNearest = hits[i].distance;
                            }
                        }
                    }

                    _fScale = Mathf.Lerp(_fScale, fNearest, 0.1f);
                    transform.localPosition = new Vector3(0, 0, _fScale);
                    transform.localScale = new Vector3(_fScale, _fScale, 1);
                }
            }
        }
    }
}
