/*
 * Levels up an owned gunship. Weapons in the inventory are consumed as experience material, then
 * currency is paid to raise the level. OnEnable looks up the selected unit and its UnitElem and
 * loads the level and upgrade rows. It then builds a toggle list of the weapons that are not
 * default weapons of any unit. Each SelectWeaponItemUI toggle calls PlusExp or MinusExp and sets
 * _changeInfo, so Update redraws the experience preview. UpgradeGunship applies the selected
 * items, LevelUpGunship spends currency once experience reaches the requirement, and both rebuild
 * the list and save.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace TELRATO
{
    public class GunshipLevelUpUI : MonoBehaviour
    {
        PlayerUnitData _playerUnitData;

        public Text _gunshipLevelText;      // 기체 레벨 텍스트
        public Text _gunshipExpText;        // 기체 경험치 텍스트
        public Text _levelUpCostText;        // 레벨 업 비용

        public Text _goldText;                  //재화 텍스트
        public Text _dollarText;                //재화 텍스트

        public GameObject _selectWeaponPrefab;     //강화재료 아이템 프리팹
        public RectTransform _selectWeaponLayer;   //아이템 레이어

        public Image _expGauge;                 //경험치 게이지    

        /// <summary>
        /// Row for the unit's current level, chosen through
        /// PlayerUnitLevelGroupIndexs[MyUnitLevel]. Its RequiredExpValue caps the experience, and a
        /// value of 0 blocks both upgrading and leveling.
        /// </summary>
        private PlayerUnitLevelData levelData;
        private PlayerUnitUpgradeData upgradeData;
        private UnitElem unitElem;

        /// <summary>
        /// Experience from the toggled but not yet consumed items. SetWeaponList resets it to 0.
        /// </summary>
        private int _getExp = 0;
        private List<GameObject> selectItem = new List<GameObject>();

        /// <summary>
        /// Set whenever the preview changes. Update then redraws the experience text and gauge once
        /// and clears it.
        /// </summary>
        public bool _changeInfo = false;
        public bool _isFullExp = false;

        // Use this for initialization
        void OnEnable()
        {
            InitUI();
        }

        private void InitUI()
        {
            _changeInfo = true;

            // Reads the same selection index as the buy panel. If the unit row or the owned
            // UnitElem is missing, the method stops early and Update later logs an error.
            _playerUnitData = Singleton<TableManager>.instance.playerUnitTable.GetData(NewSelectGunshipUI.instance._buyGunshipIndex);
            // 기체 정보가 없다면...
            if (_playerUnitData == null)
            {
                return;
            }

            Singleton<InventoryManager>.instance.FindItem<UnitElem>(_playerUnitData.PlayerUnitIndex, EItemType.Unit, ref unitElem);
            if (unitElem == null)
            {
                return;
            }

            SetGunshipData();
            SetWeaponList();
        }

        private void SetGunshipData()
        {
            // The current level indexes the level group list, so a level beyond the list's end has
            // no row.
            levelData = Singleton<TableManager>.instance.unitLevelTable.GetLevelData(_playerUnitData.PlayerUnitLevelGroupIndexs[unitElem.MyUnitLevel]);
            upgradeData = Singleton<TableManager>.instance.unitUpgradeTable.Find(levelData.PlayerUnitUpgradeIndex);

            _gunshipLevelText.text = unitElem.MyUnitLevel.ToString();
            _gunshipExpText.text = unitElem.PlayerUnitExpValue.ToString() + "/" + levelData.RequiredExpValue.ToString();
            // Stored experience over required experience, e.g. 30 / 120 gives a gauge of 0.25.
            _expGauge.fillAmount = (float)unitElem.PlayerUnitExpValue / (float)levelData.RequiredExpValue;

            _goldText.text = "내 남은 골드 : " + Singleton<InventoryManager>.instance.GetGold().ToString();
            _dollarText.text = "내 남은 달러 : " + Singleton<InventoryManager>.instance.GetDollar().ToString();

            // With no upgrade row for this level, the cost label shows the max-level text and no
            // price is shown.
            if (upgradeData == null)
            {
                _levelUpCostText.text = "만렙 추카";
                return;
            }
            string temp;
            // PriceKind 11 is labeled as gold and 12 as dollars, matching the currency
            // LevelUpGunship charges. Any other value gets the unknown-currency label.
            if(upgradeData.PriceKind == 11)
            {
                temp = "필요 골드 : ";
            }
            else if(upgradeData.PriceKind == 12)
            {
                temp = "필요 달러 : ";
            }
            else
            {
                temp = "존재하지 않는 재화";
            }
            temp += upgradeData.PriceValue.ToString();

            _levelUpCostText.text = temp;
        }

        public void TestItemCreate()
        {
            // Creates one weapon item with a fixed index, saves, and rebuilds the list so it shows
            // up as material.
            Singleton<ItemManager>.instance.CreateItem(EItemType.Weapon, 1, 0, 0, 52011001, 0);
            Singleton<UserData>.instance.OnSave();
            SetWeaponList();
        }

        void Update()
        {
            if (_changeInfo == true)
            {
                if(unitElem == null)
                {
                    Debug.LogError("보유하지 않은 기체, 강화 불가");
                    _changeInfo = false;
                    return;
                }
                // The preview adds pending experience to stored experience and caps it at the
                // requirement. For example, 100 + 50 with 120 required shows 120/120 and a full
                // gauge.
                int exp = unitElem.PlayerUnitExpValue + _getExp;
                if(exp > levelData.RequiredExpValue)
                {
                    exp = levelData.RequiredExpValue;
                }
                _gunshipExpText.text = exp.ToString() + "/" + levelData.RequiredExpValue.ToString();
                _expGauge.fillAmount = (float)exp / (float)levelData.RequiredExpValue;
                _changeInfo = false;
            }
        }

        /// <summary>
        /// Rebuilds the material list. It clears pending experience and destroys the old entries,
        /// then makes one entry per inventory weapon that is not a default weapon, and finally
        /// locks or unlocks the toggles.
        /// </summary>
        public void SetWeaponList()
        {
            int listCount = 0;
            _getExp = 0;
            ResetItemList();

            List<ItemContext> inventoryItem = Singleton<InventoryManager>.instance.FindItemListOfType(EItemType.Weapon);

            for(int i = 0; i < inventoryItem.Count; ++i)
            {
                WeaponElem weaponElem = (WeaponElem)inventoryItem[i].ItemInfo;
                if (DefaultWeaponCheck(weaponElem.ItemIndex))
                {
                    continue;
                }

                // 프리팹 생성
                GameObject weaponItem = Singleton<ResourceManager>.instance.LoadResourceByObject<GameObject>(_selectWeaponPrefab, false);
                if (weaponItem != null)
                {
                    selectItem.Add(weaponItem);
                    //부모 Transform 지정
                    Utility.SetParent(weaponItem, _selectWeaponLayer, true);

                    // 위치 조정
                    RectTransform rectWeapon = weaponItem.GetComponent<RectTransform>();
                    // Each entry is moved 30 units lower than the previous one, counted only over
                    // the entries actually created.
                    rectWeapon.position = new Vector3(rectWeapon.position.x, rectWeapon.position.y + listCount * -30, rectWeapon.position.z);

                    SelectWeaponItemUI weaponItemUI = weaponItem.GetComponent<SelectWeaponItemUI>();

                    weaponItemUI.SetData(weaponElem, this);

                    listCount += 1;
                }
            }
            //SelecteItemList 레이어 조정
            float layerSize = 0;
            if (listCount > 0)
            {
                // The height is 30 per entry plus 5 per gap, including both ends. For example, 3
                // entries give 90 + 20 = 110. The layer only ever grows, never shrinks.
                layerSize = 30 * listCount + 5 * (listCount + 1);
            }
            if(layerSize > _selectWeaponLayer.sizeDelta.y)
            {
                _selectWeaponLayer.sizeDelta = new Vector2(_selectWeaponLayer.rect.width, layerSize);
            }

            // Once stored plus pending experience meets the requirement, or the requirement is 0,
            // unselected toggles are disabled so no more material can be added. Otherwise every
            // toggle is enabled again.
            if(unitElem.PlayerUnitExpValue + _getExp >= levelData.RequiredExpValue || levelData.RequiredExpValue == 0)
            {
                for (int i = 0; i < selectItem.Count; ++i)
                {
                    if (!selectItem[i].GetComponent<Toggle>().isOn)
                    {
                        selectItem[i].GetComponent<Toggle>().enabled = false;
                    }
                }
            }
            else
            {
                for (int i = 0; i < selectItem.Count; ++i)
                {
                    if (!selectItem[i].GetComponent<Toggle>().enabled)
                    {
                        selectItem[i].GetComponent<Toggle>().enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true on the first unit whose WeaponBaseGroupIndexs contains the given item
        /// index. Such weapons are left out of the material list.
        /// </summary>
        bool DefaultWeaponCheck(int index)
        {
            foreach (var val in Singleton<TableManager>.instance.playerUnitTable.AllPlayerUnitTable)
            {
                for(int i = 0; i < val.Value.WeaponBaseGroupIndexs.Count; ++i)
                {
                    if(val.Value.WeaponBaseGroupIndexs[i] == index)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private void ResetItemList()
        {
            // Destroys every created entry, then empties the list so no references to destroyed
            // objects remain.
            for(int i = selectItem.Count - 1; i >= 0; --i)
            {
                Destroy(selectItem[i]);
            }

            selectItem.Clear();
        }

        /// <summary>
        /// Consumes every toggled entry. Its _AddExp goes into stored experience, capped at the
        /// requirement, and the item is removed by serial number. Items toggled after the cap is
        /// reached are removed too.
        /// </summary>
        public void UpgradeGunship()
        {
            // onsale상태가 아니면 강화불가
            if (levelData.RequiredExpValue == 0)
            {
                return;
            }

            // 이미 필요 exp보다 높은 경우 return
            if (levelData.RequiredExpValue <= unitElem.PlayerUnitExpValue)
            {
                return;
            }
            //선택된 아이템갯수만큼 루프
            for (int i = 0; i < selectItem.Count; ++i)
            {
                if (selectItem[i].GetComponent<Toggle>().isOn)
                {
                    SelectWeaponItemUI weaponItem = selectItem[i].GetComponent<SelectWeaponItemUI>();
                    unitElem.PlayerUnitExpValue += weaponItem._weaponData._AddExp;

                    if (unitElem.PlayerUnitExpValue > levelData.RequiredExpValue)
                    {
                        unitElem.PlayerUnitExpValue = levelData.RequiredExpValue;
                    }

                    Singleton<InventoryManager>.instance.RemoveItem(EItemType.Weapon, weaponItem._weaponElem.ItemSN);
                }
            }
            SetGunshipData();
            // Rebuilding the list drops the consumed entries and resets the pending experience
            // before the save.
            SetWeaponList();
            Singleton<UserData>.instance.OnSave();
        }

        /// <summary>
        /// Runs only when the requirement is nonzero and already met. It charges the currency from
        /// the upgrade row, sets experience to 0 and raises the level by 1, so SetGunshipData loads
        /// the next level's rows.
        /// </summary>
        public void LevelUpGunship()
        {
            // onsale상태가 아니면 강화불가
            if (levelData.RequiredExpValue == 0)
            {
                return;
            }

            // exp 탕감시 강화 불가
            if (unitElem.PlayerUnitExpValue < levelData.RequiredExpValue)
            {
                return;
            }

            int HaveMoney = 0;
            EItemType MoneyKind = EItemType.Gold;
            if (upgradeData.PriceKind == 11)
            {
                HaveMoney = Singleton<InventoryManager>.instance.GetGold();
            }
            else if (upgradeData.PriceKind == 12)
            {
                HaveMoney = Singleton<InventoryManager>.instance.GetDollar();
                MoneyKind = EItemType.Dollar;
            }
            else
            {
                Debug.LogError("옳바르지 않는 재화입니다.");
                return;
            }
            // If the balance is too low, the method returns silently and nothing changes.
            if(upgradeData.PriceValue > HaveMoney)
            {
                return;
            }
            // 강화 비용만큼 재화 뺴주고 기체 exp및 레벨 충족
            Singleton<InventoryManager>.instance.RemoveMoney(MoneyKind, upgradeData.PriceValue);
            unitElem.PlayerUnitExpValue = 0;
            unitElem.MyUnitLevel++;

            SetGunshipData();
            SetWeaponList();
            Singleton<UserData>.instance.OnSave();
        }

        /// <summary>
        /// Adds an item's experience to the pending total. Once the preview reaches the
        /// requirement, the remaining unselected toggles are disabled.
        /// </summary>
        public void PlusExp(int exp)
        {
            _getExp += exp;
            if (unitElem.PlayerUnitExpValue + _getExp >= levelData.RequiredExpValue || levelData.RequiredExpValue == 0)
            {
                for (int i = 0; i < selectItem.Count; ++i)
                {
                    if (!selectItem[i].GetComponent<Toggle>().isOn)
                    {
                        selectItem[i].GetComponent<Toggle>().enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts an item's experience and re-enables every toggle, whether or not the
        /// requirement is still met.
        /// </summary>
        public void MinusExp(int exp)
        {
            _getExp -= exp;
            for (int i = 0; i < selectItem.Count; ++i)
            {
                if (!selectItem[i].GetComponent<Toggle>().enabled)
                {
                    selectItem[i].GetComponent<Toggle>().enabled = true;
                }
            }
        }
    }
}
