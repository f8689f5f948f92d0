/*
 * Shows one weapon slot of a gunship. Set records the state and weapon group index. Both eNone and
 * eEmpty hide the icon and lock the toggle, while eEquip unlocks the toggle and loads the sprite
 * from iconType and icon. SelectedWeapon asks the equip weapon page to rebuild its scroll list for
 * a group.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


namespace TELRATO
{
    public class Item_HangarWeaponSlot : MonoBehaviour
    {
        public enum EState
        {
            eNone,
            eEmpty,
            eEquip
        }

        [Serializable]
        public class Inspactor
        {
            public Image _iconImage;
        }
        [SerializeField] Inspactor _inspactor = new Inspactor();
        [SerializeField] public ToggleCustom _toggle;

        private EState _state;
        public int _weaponGroupIndex;


        /// <summary>
        /// The optional icon arguments are read only in the eEquip case, so the other states can be
        /// set with just the state and group index.
        /// </summary>
        public void Set(EState state, int weaponGroupIndex, int weaponIndex = 0, int iconType = 0, int icon = 0)
        {
            _state = state;
            _weaponGroupIndex = weaponGroupIndex;
            switch (_state)
            {
                case EState.eNone:
                    {
                        _toggle.interactable = false;
                        _inspactor._iconImage.enabled = false;
                        break;
                    }
                case EState.eEmpty:
                    {
                        _toggle.interactable = false;
                        _inspactor._iconImage.enabled = false;
                        break;
                    }
                case EState.eEquip:
                    {
                        _toggle.interactable = true;
                        _inspactor._iconImage.enabled = true;
                        _inspactor._iconImage.sprite = UIManager.instance._uiResources.GetWeaponSprite(iconType, icon);
                        break;
                    }
            }
        }

        /// <summary>
        /// Takes the group index as an argument instead of reading _weaponGroupIndex, so the caller
        /// decides which group's list is shown.
        /// </summary>
        public void SelectedWeapon(int weaponGroupIndex)
        {
            TSingleton<ContentsManager>.instance._hangarEquipWeaponPageUI.UpdateScrollList(weaponGroupIndex);
        }
    }
}
