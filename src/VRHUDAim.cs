using UnityEngine;
using UnityEngine.UI;
using TELRATO;

#if UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#else
#endif

namespace TELRATO
{
    public class VRHUDAim : MonoBehaviour
    {
        #region Instance
        public static VRHUDAim _instance = null;

        private void Awake()
        {
            _instance = this;

            _iLayerMask = ~(1 << LayerMask.NameToLayer("Boundary") | 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("VR UI Radar") | 1 << LayerMask.NameToLayer("VR UI Weapon") | 1 << LayerMask.NameToLayer("VR UI HUD") | 1 << LayerMask.NameToLayer("DamageSphere"));
        }

        private void OnDestroy()
        {
            _instance = null;
        }
        #endregion
        
        private int _iLayerMask = 0;
        public RectTransform _rtf;
        public Image _image;
        private float _fScale = 1.0f;  //0.5 ~ 1.0
        
        public float _fAimDistance = 1000.0f;

        private void Update()
        {
            bool bLock = false;
            // GearVR, Daydream
            if (Framework.instance._platform == Framework.Platform.GearVR ||
                Framework.instance._platform == Framework.Platform.Daydream)
            {
                if (CampaignManager.instance.StageType != EStageType.Special)
                {
                    Vector3 vCameraPos = CameraManager._Instance._CameraVR.centerEyeAnchor.position;

                    Ray ray = new Ray(vCameraPos, CameraManager._Instance._CameraVR.centerEyeAnchor.forward);
                    var hits = Physics.RaycastAll(ray, 1000, _iLayerMask);
                    
                    if (null != hits &&
                        hits.Length > 0)
                    {
                        int iIndex = -1;
                        float fNearest = 1000;

                        for (int i = 0; i < hits.Length; ++i)
                        {
                            if (fNearest > hits[i].distance)
                            {
                                fNearest = hits[i].distance;
                                iIndex = i;
                            }
                        }

                        if (-1 != iIndex)
                        {
                            Unit unit = hits[iIndex].collider.GetComponent<Unit>();

                            if (null != unit)
                            {
                                bLock = true;
                            }
                        }

                        _fAimDistance = fNearest;
                    }
                }
            }

            if (bLock)
            {
                _fScale -= Time.deltaTime * 3;
                if (_fScale < 0.5f)
                    _fScale = 0.5f;
            }
            else
            {
                _fScale += Time.deltaTime * 3;
                if (_fScale > 1)
                    _fScale = 1;
            }
            
            _rtf.localScale = new Vector3(_fScale, _fScale, 1);
            _image.color = new Color(1.0f, 1.0f, 1.0f, 1.25f - _fScale * 0.5f);
        }
    }
}
