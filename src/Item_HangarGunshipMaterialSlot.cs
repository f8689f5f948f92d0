/*
 * Shows one weapon picked as material in a slot, and lets the player drop it by unticking the
 * slot's toggle. SetData stores the weapon and then either fills the icon and ticks and enables
 * the toggle, or clears the slot when iconIndex is -1. Unticking the toggle hands the stored
 * weapon to the owned-item page's OnRemoveWeapon. GetExp reports the weapon's _AddExp from the
 * weapon base table while the toggle is on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TELRATO;

namespace TELRATO
{
    public class Item_HangarGunshipMaterialSlot : MonoBehaviour
    {
        [Serializable]
        public class Inspactor
        {
            public Image _iconImage;
            public Toggle _toggle;
            public Image _toggleMark;
        }
        [SerializeField] Inspactor _inspactor = new Inspactor();

        private WeaponElem _weaponIndex;

        public void Start()
        {
            // The toggle starts disabled so an empty slot cannot be clicked; SetData enables it
            // only for a filled slot.
            _inspactor._toggle.enabled = false;
            _inspactor._toggle.onValueChanged.AddListener((bool on) =>
                {
                    // Only the on-to-off change removes the weapon. Setting isOn to false in
                    // SetData also raises this event when the toggle was on, so clearing a ticked
                    // slot after Start runs OnRemoveItem too.
                    if (on == false)
                    {
                        OnRemoveItem();
                    }

                });
        }

        private void OnRemoveItem()
        {
            TSingleton<ContentsManager>.instance._hangarGunshipHaveItemPage.OnRemoveWeapon(_weaponIndex);

        }

        public void SetData(WeaponElem weaponIndex, int iconType, int iconIndex)
        {
            _weaponIndex = weaponIndex;

            // -1 marks an empty slot: the icon, mark and toggle are all hidden and the sprite is
            // dropped.
            if (iconIndex == -1)
            {
                _inspactor._toggle.isOn = false;
                _inspactor._toggleMark.enabled = false;
                _inspactor._toggle.enabled = false;
                _inspactor._iconImage.enabled = false;
                _inspactor._iconImage.sprite = null;
            }
            else
            {
                _inspactor._toggle.isOn = true;
                _inspactor._toggleMark.enabled = true;
                _inspactor._toggle.enabled = true;
                _inspactor._iconImage.enabled = true;
                _inspactor._iconImage.sprite = UIManager.instance._uiResources.GetWeaponSprite(iconType, iconIndex);
            }

        }

        /// <summary>
        /// Returns 0 for an unticked or empty slot, so summing GetExp over all slots counts only
        /// the weapons still selected.
        /// </summary>
        public int GetExp()
        {
            if (_inspactor._toggle.isOn)
            {
                return Singleton<TableManager>.instance.weaponbasetable.FindIndex(_weaponIndex.ItemIndex)._AddExp;
            }

            return 0;

        }

    }
}
