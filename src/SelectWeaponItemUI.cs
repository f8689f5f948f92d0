/*
 * One toggleable material entry in the level-up list. SetData binds a weapon item and its table
 * row to a GunshipLevelUpUI. UpdateItem reports each toggle change to that UI as added or removed
 * experience and flags the preview for redraw.
 */
using UnityEngine;

namespace TELRATO
{
    public class SelectWeaponItemUI : MonoBehaviour
    {
        public WeaponElem _weaponElem;
        public UnityEngine.UI.Text _weaponName;

        private UnityEngine.UI.Toggle _toggleBtn;

        /// <summary>
        /// Table row for the weapon. Its _AddExp is the experience this entry adds when toggled and
        /// when consumed.
        /// </summary>
        public WeaponBaseData _weaponData;

        GunshipLevelUpUI _levelUpUI;

        /// <summary>
        /// Must run before UpdateItem. Until it does, _toggleBtn is null and UpdateItem does
        /// nothing.
        /// </summary>
        public void SetData(WeaponElem elem, GunshipLevelUpUI levelUI)
        {
            _weaponElem = elem;
            _levelUpUI = levelUI;
            _weaponData = Singleton<TableManager>.instance.weaponbasetable.FindIndex(_weaponElem.ItemIndex);
            
            _toggleBtn = GetComponent<UnityEngine.UI.Toggle>();

            InitItem();
        }

        public void InitItem()
        {
            if (_weaponElem != null)
            {
                // The label shows the numeric item index rather than a localized name.
                _weaponName.text = _weaponElem.ItemIndex.ToString();
            }
        }

        /// <summary>
        /// Reacts to the new toggle state: on adds this item's experience to the pending total and
        /// off subtracts it. Either way, the level-up UI's next Update redraws the preview.
        /// </summary>
        public void UpdateItem()
        {
            if (_toggleBtn == null)
            {
                return;
            }

            if (_toggleBtn.isOn)
            {
                _levelUpUI.PlusExp(_weaponData._AddExp);
            }
            else
            {
                _levelUpUI.MinusExp(_weaponData._AddExp);
            }

            _levelUpUI._changeInfo = true;

        }
    }
}
