/*
 * Shows one weapon slot with its name. A negative icon index shows the empty-slot background;
 * otherwise the icon comes from FrontEndUI's small weapon sprites.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class GunshipBuyInWeaponUI : MonoBehaviour
    {
        public Text _weaponName;
        
        public Image _noWeaponBG;
        public Image _weaponBG;
        public Image _weaponIcon;

		public void SetWeapon(int iconIndex, string name)
        {
            _weaponName.text = name;

            //if you don't have iconIndex
            if (iconIndex < 0)
            {
                _weaponBG.enabled = false;
                _weaponIcon.enabled = false;
                _noWeaponBG.enabled = true;
            }
            else
            {
                _weaponBG.enabled = true;
                _weaponIcon.enabled = true;
                _noWeaponBG.enabled = false;

                // iconIndex must lie within the _imageWeaponS array.
                _weaponIcon.sprite = FrontEndUI.instance._imageWeaponS[iconIndex];
            }
        }
    }
}
