using UnityEngine;
using UnityEngine.UI;

#if UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#else
#endif

namespace TELRATO
{
    public class VRHUDBoost : MonoBehaviour
    {
        public Image _gabeImage;
        public Image _gabeImageBG;
        
        EngineMgr _engineMgr;

        void Update()
        {
            if (null != GameManager.instance &&
                GameManager.instance._bUserControl == true) 
            {
                if (CampaignManager.instance.StageType != EStageType.PVP)
                {
                    if (GameManager.Player != null && GameManager.Player._engineMgr != null)
                    {
                        _engineMgr = GameManager.Player._engineMgr;
                    }
                }
                else
                {
                    if (null != PvPStageManager.instance._curUser)
                    {
                        User user = PvPStageManager.instance._curUser;
                        
                        if (user._engineMgr != null)
                        {
                            _engineMgr = user._engineMgr;
                        }
                    }
                }
            }

            if (null != _engineMgr)
            {
                float fAmount = _engineMgr.curboostpower / _engineMgr.boostpowermax;
                _gabeImage.fillAmount = fAmount;
                _gabeImage.enabled = true;
                _gabeImageBG.enabled = true;
            }
            else
            {
                if (_gabeImage.enabled)
                {
                    _gabeImage.enabled = false;
                }

                if (_gabeImageBG.enabled)
                {
                    _gabeImageBG.enabled = false;
                }
            }
        }

        public void SetBoosterParts(EngineMgr EngineMgr)
        {
            _engineMgr = EngineMgr;
        }

    }
}
