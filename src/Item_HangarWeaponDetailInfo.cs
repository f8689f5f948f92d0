/*
 * Shows the details of one weapon and equips it when its button is pressed. SetWeaponData stores
 * the weapon index and item serial number, then fills the title, type icon, tier, type name, ammo
 * profile and description from the weapon base table and the language table. The equip button
 * reads those stored fields at click time, so SetWeaponData must run before the button is used.
 * OnEquipWeapon equips onto the currently selected gunship, refreshes the weapon slot UI, shows a
 * completion message, recalculates ammo cost and saves user data, in that order.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class Item_HangarWeaponDetailInfo : MonoBehaviour
    {
        private int _weaponIndex;
        private long _itemSN;

        [Serializable]
        public class Inspactor
        {
            public Text _titleText;
            public Text _weaponTypeText;
            public Image _typeIconImage;
            public Text _tierText;
            public Text _tierNumberText;
            public Text _descText;
            public Text _ammoText;
            public Button _equipButton;
            public Text _equipText;
        }
        [SerializeField] Inspactor _inspactor = new Inspactor();

        public System.Action<int, long> _onEquipWeapon;
       
        private void Awake()
        {
            // Makes the private equip routine callable by other code through the public delegate.
            // The button calls OnEquipWeapon directly, so reassigning _onEquipWeapon does not
            // change what the button does.
            _onEquipWeapon = OnEquipWeapon;
            // The lambda reads _weaponIndex and _itemSN when clicked, not when Awake runs, so it
            // always uses the latest SetWeaponData values.
            _inspactor._equipButton.onClick.AddListener(() =>
            {
                OnEquipWeapon(_weaponIndex, _itemSN);
            });
            _inspactor._equipButton.onClick.AddListener(OnClickSound);
        }

        private void OnClickSound()
        {
            UIManager.instance._uiResources._click.OncePlay();
        }

        private void OnEquipWeapon(int weaponIndex, long itemSN)
        {
            Singleton<InventoryManager>.instance.EquipItem(
               Singleton<UserData>.instance.curSelectGunship, weaponIndex, EItemType.Weapon, itemSN, 0);

            // Refreshes the slot view only after EquipItem, so it shows the new equipment; the
            // save comes last so the recalculated ammo cost is part of the saved state.
            TSingleton<ContentsManager>.instance._hangarWeaponSlotInfoUI.UpdateData(0);

            TSingleton<ContentsManager>.instance._systemMsgUI.Message(
               Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Hangar_EquipComplete));

            Singleton<AmmoCostCalculator>.instance.Calculate(true);

            Singleton<UserData>.instance.OnSave();
        }

        public void SetWeaponData(int weaponIndex, long itemSN, bool isEquip)
        {
            _weaponIndex = weaponIndex;
            _itemSN = itemSN;

            // When isEquip is false, only the title changes, to the select text; _equipText keeps
            // its previous text.
            if (isEquip)
            {
                _inspactor._titleText.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Hangar_Equip);
                _inspactor._equipText.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Hangar_Equip);
            }
            else
            {
                _inspactor._titleText.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Hangar_Select);
            }

            WeaponBaseData weaponBaseData = Singleton<TableManager>.instance.weaponbasetable.FindIndex(weaponIndex);
            // The type icon index comes from the table's GetWeaponTypeIcon, cast to int to index
            // the sprite array.
            _inspactor._typeIconImage.sprite = UIManager.instance._uiResources._spriteWeaponTypeIcon[(int)Singleton<TableManager>.instance.weaponbasetable.GetWeaponTypeIcon(weaponIndex)];
            // Tier is padded to two digits, so 7 shows as "07".
            _inspactor._tierNumberText.text = weaponBaseData._iTire.ToString("D2");
            _inspactor._weaponTypeText.text = Singleton<TableManager>.instance.language.GetLanguage(weaponBaseData._iWeaponTypeStringIndex);
            _inspactor._ammoText.text = Singleton<TableManager>.instance.language.GetLanguage(weaponBaseData._iProfileHangarStringIndex);
            _inspactor._descText.text = Singleton<TableManager>.instance.language.GetLanguage(weaponBaseData._iNameStringIndex);
        }
        
    }
}
