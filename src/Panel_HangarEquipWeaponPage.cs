/*
 * Pages of weapon buttons for the equip screen. The page arrows forward to _leftPage and
 * _rightPage, then play the click sound. The owner sets the page label and locks an arrow at the
 * first or last page. SetSlotData fills the button at an index, and GetToggle and GetWeaponIndex
 * read a slot back, so the index must be inside the slot array.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TELRATO.UI;

namespace TELRATO
{
    public class Panel_HangarEquipWeaponPage : Panel
    {
        [Serializable]
        public class Inspactor
        {
            public Button _leftPageButton;
            public Button _rightPageButton;
            public Text _pageText;
            public Item_HangarWeaponButton[] _hangarWeaponSlot;
        }
        [SerializeField] Inspactor _inspactor = new Inspactor();

        public System.Action _leftPage;
        public System.Action _rightPage;

        public override void Awake()
        {
            
            base.Awake();
            // Forwarding is registered before the sound, so the page callback runs first on each
            // click.
            _inspactor._leftPageButton.onClick.AddListener(OnLeftPage);
            _inspactor._rightPageButton.onClick.AddListener(OnRightPage);
            _inspactor._leftPageButton.onClick.AddListener(OnClickSound);
            _inspactor._rightPageButton.onClick.AddListener(OnClickSound);

        }

        public void SetPageData(string pageText)
        {
            _inspactor._pageText.text = pageText;
        }

        /// <summary>
        /// Public, so code can turn the page without a click; that path plays no sound and still
        /// needs _leftPage to be assigned.
        /// </summary>
        public void OnLeftPage()
        {
            _leftPage();
        }

        public void OnRightPage()
        {
            _rightPage();
        }

        public void SetLeftButtonEnable(bool isEnable)
        {
            _inspactor._leftPageButton.interactable = isEnable;
        }

        public void SetRightButtonEnable(bool isEnable)
        {
            _inspactor._rightPageButton.interactable = isEnable;
        }

        /// <summary>
        /// Passes everything through to the button; a null weaponIndex blanks that slot, which is
        /// how a short last page shows empty cells.
        /// </summary>
        public void SetSlotData(int index, WeaponElem weaponIndex
            , int iconKind
            , int iconImage
            , EWeaponIconType typeImage
            , int tire
            , bool isEquip
            , string gunshipName)
        {
            _inspactor._hangarWeaponSlot[index].Set(weaponIndex, iconKind, iconImage, typeImage, tire, isEquip, gunshipName);
        }

        public ToggleCustom GetToggle(int index)
        {
            return _inspactor._hangarWeaponSlot[index]._toggle;
        }

        /// <summary>
        /// Returns null for a slot last filled with no weapon.
        /// </summary>
        public WeaponElem GetWeaponIndex(int index)
        {
            return _inspactor._hangarWeaponSlot[index]._weaponIndex;
        }

    }
}
