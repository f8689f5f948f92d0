/*
 * One weapon button in the hangar equip page grid. Set either blanks the button when no weapon is
 * given or fills in the weapon icon, type icon, two-digit tier, equip label and tooltip text. The
 * tooltip is hidden at the start of every Set and is shown only through ShowToolTip. _weaponIndex
 * and _toggle are public so the page can read back which weapon a slot holds and group its toggle.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TELRATO;

namespace TELRATO
{
    public class Item_HangarWeaponButton : MonoBehaviour
    {
        [HideInInspector]
        public WeaponElem _weaponIndex;

        [Serializable]
        public class Inspactor
        {
            public Image _iconImage;
            public Image _typeImage;

            public Text _equipText;
            public Text _tireText;
            public Text _tireTitle;

            public GameObject _weaponTooltipObj;
            public Text _weapontooltipText;

            public Image _backgroundImage;
        }
        [SerializeField] Inspactor _inspactor = new Inspactor();
        public ToggleCustom _toggle;

        public void Set(WeaponElem weaponIndex
            , int iconKind
            , int iconImage
            , EWeaponIconType typeImage
            , int tire
            , bool isEquip
            , string gunshipName)
        {
            // Hides a tooltip left open for the previous weapon before the slot is refilled.
            if(_inspactor._weaponTooltipObj.activeSelf == true)
            {
                _inspactor._weaponTooltipObj.SetActive(false);
            }
            _weaponIndex = weaponIndex;

            // A null weapon makes an empty cell: only the background shows and the toggle cannot
            // be used. _weaponIndex is still set to null, so GetWeaponIndex on the page returns
            // null for this slot.
            if (weaponIndex == null)
            {
                _inspactor._iconImage.enabled = false;
                _inspactor._typeImage.enabled = false;
                _inspactor._tireText.text = string.Empty;
                _inspactor._weapontooltipText.text = string.Empty;
                _inspactor._tireTitle.enabled = false;
                _toggle.interactable = false;
                _inspactor._equipText.text = string.Empty;
                _toggle.image.enabled = false;

                _inspactor._backgroundImage.enabled = true;
                return;
            }

            _inspactor._backgroundImage.enabled = false;
            _inspactor._iconImage.enabled = true;
            _inspactor._typeImage.enabled = true;
            _inspactor._tireTitle.enabled = true;
            _toggle.interactable = true;
            _toggle.image.enabled = true;

            if (isEquip)
            {
                _inspactor._equipText.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Hangar_Equip);
            }
            else
            {
                _inspactor._equipText.text = string.Empty;
            }

            _inspactor._iconImage.sprite = UIManager.instance._uiResources.GetWeaponSprite(iconKind, iconImage);
            // The enum value is cast to int and used as an index into the sprite array, so the
            // enum order must match the array order.
            _inspactor._typeImage.sprite = UIManager.instance._uiResources._spriteWeaponTypeIcon[(int)typeImage];
            // "D2" pads the tier to two digits, so 3 becomes "03" and 12 stays "12".
            _inspactor._tireText.text = tire.ToString("D2");
            _inspactor._weapontooltipText.text = gunshipName;

            // With no gunship name the tooltip stays hidden even though its text was set above.
            if(gunshipName == String.Empty)
            {
                _inspactor._weaponTooltipObj.SetActive(false);
            }
        }
        public void ShowToolTip(bool isShow)
        {
            _inspactor._weaponTooltipObj.SetActive(isShow);
        }
    }
}
