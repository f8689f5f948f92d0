using UnityEngine;
using UnityEngine.UI;

#if UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#else
#endif

namespace TELRATO
{
    //미사일 경고
    public class WarningUI3D : MonoBehaviour
    {
        #region Instance
        public static WarningUI3D _instance = null;

        private void Awake()
        {
            _instance = this;

            _missileWarningImage.enabled = false;
        }

        private void OnDestroy()
        {
            _instance = null;
        }
        #endregion

        
        public Image _missileWarningImage;

        private bool _bMissileWarning = false;
        private float _bMissileWarningTime = 0.0f;

        private void Update()
        {
            if (UnityEngine.Input.GetKeyDown(KeyCode.I))
            {
            }
            
            
            if (_bMissileWarning)
            {
                _bMissileWarningTime += Time.deltaTime;

                if (_bMissileWarningTime > 0.5f)
                {
                    _missileWarningImage.enabled = !_missileWarningImage.enabled;
                    _bMissileWarningTime = 0.0f;
                }
            }
        }

        public void SetMissileWarning(bool bShow)
        {
            _bMissileWarning = bShow;

            if (bShow == false)
            {
                _bMissileWarningTime = 0.0f;
                _missileWarningImage.enabled = false;
            }
        }
    }
}
