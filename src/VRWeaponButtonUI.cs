using UnityEngine;
using UnityEngine.UI;
using TELRATO;

#if UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#else
#endif

namespace TELRATO
{
    public class VRWeaponButtonUI : MonoBehaviour
    {
        public Image _image;
        public Image _gageImageBG;
        public Image _gageImage;
        public Text _text;
        
        private Weapon _weapon = null;

        //업데이트 조정
        private int _iLastAmmo;

        public void Init(Weapon weapon, Sprite sprite)
        {
            _weapon = weapon;
            _image.sprite = sprite;

            if (_weapon.weaponbasedata._eReloadCondition == EReloadCondition.None)
            {
                _gageImageBG.enabled = false;
                _gageImage.enabled = false;
                _text.enabled = true;
            }
            else
            {
                _gageImageBG.enabled = true;
                _gageImage.enabled = true;
                _text.enabled = false;
            }
        }

        private void Update()
        {
            if (Framework.instance._platform == Framework.Platform.GearVR ||
                Framework.instance._platform == Framework.Platform.Daydream)
            {
                if (_weapon != null && _iLastAmmo != _weapon.curammocount)
                {
                    UpdateWeapon();
                }
            }
        }

        private void UpdateWeapon()
        {
            if (_weapon.curammocount <= 0)
            {
                Color32 rgb = new Color32(255, 255, 255, 128);
                _image.color = rgb;
                _gageImage.color = rgb;
                _text.color = rgb;

            }
            else
            {
                Color32 rgb = new Color(1, 1, 1, 1);
                _image.color = rgb;
                _gageImage.color = rgb;
                _text.color = rgb;
            }

            _iLastAmmo = _weapon.curammocount;
            _text.text = _weapon.curammocount.ToString() + "/" + _weapon.ammoTotalCount.ToString();
            float fValue = 0;
            if (_weapon.curammocount != 0 && _weapon.ammoTotalCount != 0)
            {
                fValue = (float)_weapon.curammocount / (float)_weapon.ammoTotalCount;

                if (fValue <= 0.25f)
                {
                    Color32 rgb = new Color32(184, 11, 11, 255);
                    _image.color = rgb;
                    _gageImage.color = rgb;
                    _text.color = rgb;
                }
                else if (fValue > 0.25f)
                {
                    Color32 rgb = new Color(1, 1, 1, 1);
                    _image.color = rgb;
                    _gageImage.color = rgb;
                    _text.color = rgb;
                }
            }
            _gageImage.transform.localScale = new Vector3(fValue, 1, 1);
        }
    }
}
