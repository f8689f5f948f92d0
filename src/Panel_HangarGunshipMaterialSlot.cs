/*
 * Upgrade material panel for a gunship. ChangeMode switches between the power-up, level-up,
 * max-level and upgrade-complete layouts and records the mode. SetPriceValue and SetSlotData fill
 * in the cost and the material slots. The upgrade and level-up buttons both report through the
 * single _onUpgrade callback. Callers read the current layout from _upgradeMode and a slot's
 * experience through GetExp.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class Panel_HangarGunshipMaterialSlot : UI.Panel
    {
        // -----------------------------------------
        // EUpgradeMode	: 업그레이드 모드
        // -----------------------------------------
        public enum EUpgradeMode
        {
            none,
            powerUp,
            levelUp,
            maxLevel,
            upgradeComplete,
        }

        // -----------------------------------------
        // Inspectro	: UI 인스펙터
        // -----------------------------------------
        [Serializable]
        public class Inspactor
        {
            public GameObject       _levelUpMode;       // 레벨 업 모드 일때 건샵 모듈 레벨 모드
            public GameObject       _powerUpMode;       // 강화 모드 일때 강화 할 때 건샵 모듈 레벨 모드
            public Item_HangarGunshipMaterialSlot[] _itemSlot;          // 아이템 슬롯
            public Button           _upgradeButton;     // 강화 버튼
            public Button           _levelUpButton;     // 레벨 업 버튼
            public NumberText       _priceValue;        // 업그레이드 비용 표시 UI
            public Image[]          _priceKind;         // 업그레이드 비용 종류 표시 UI
            public Image            _maxLevelImage;     // 최대 레벨 이미지
            public Text             _maxLevel;          // 최대 레벨 텍스트
            public Text             _levelupButtonText; // 레벨업 버튼 텍스트
        }
        [SerializeField]
        private Inspactor _inspactor = new Inspactor();

        // 강화 버튼
        public Action _onUpgrade;

        /// <summary>
        /// Starts as none, and ChangeMode updates it to the last mode requested, including none.
        /// </summary>
        public EUpgradeMode _upgradeMode = EUpgradeMode.none;
        

        public override void Awake()
        {
            base.Awake();

            // Both buttons call the same OnUpgrade, so the callback gets no sign of which one was
            // clicked. The upgrade listener is added before the click sound, so _onUpgrade runs
            // first.
            _inspactor._upgradeButton.onClick.AddListener(OnUpgrade);
            _inspactor._levelUpButton.onClick.AddListener(OnUpgrade);

            _inspactor._upgradeButton.onClick.AddListener(OnClickSound);
            _inspactor._levelUpButton.onClick.AddListener(OnClickSound);
        }

        private void OnUpgrade()
        {
            // Invoking an unassigned _onUpgrade throws NullReferenceException.
            _onUpgrade();
        }

        public void SetLevelUpText(int upgradeType)
        {
            // Only upgradeType 2 shows the upgrade label; every other value, including 0 and 1,
            // shows the level-up label.
            if (upgradeType == 2) {
                _inspactor._levelupButtonText.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Hangar_Upgrade);
            } else {
                _inspactor._levelupButtonText.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Hangar_LevelUp);
            }
        }

        // 강화 비용 표시
        public void SetPriceValue(EItemType type, int value)
        {
            // Gold lights cost icon 0 and Dollar lights cost icon 1. For any other type both icons
            // keep their previous state, but the number is updated in every case.
            switch (type) {
            case EItemType.Gold:
                _inspactor._priceKind[0].enabled = true;
                _inspactor._priceKind[1].enabled = false;
                break;
            case EItemType.Dollar:
                _inspactor._priceKind[0].enabled = false;
                _inspactor._priceKind[1].enabled = true;
                break;
            }

            _inspactor._priceValue.Number(value);
        }

        // 강화 재료 슬롯 데이터 셋팅
        public void SetSlotData(int index, WeaponElem weaponIndex, int iconType, int iconIndex)
        {
            // index must fall within the inspector's slot array.
            _inspactor._itemSlot[index].SetData(weaponIndex, iconType, iconIndex);
        }
        
        // 메이드 변경
        public void ChangeMode(EUpgradeMode mode)
        {
            switch (mode) {
                // powerUp and levelUp both hide the max-level image and clear its text; they
                // differ only in which mode object is active.
                case EUpgradeMode.powerUp:
                    _inspactor._powerUpMode.SetActive(true);
                    _inspactor._levelUpMode.SetActive(false);
                    _inspactor._maxLevelImage.enabled = false;
                    _inspactor._maxLevel.text = string.Empty;
                    break;
                case EUpgradeMode.levelUp:
                    _inspactor._powerUpMode.SetActive(false);
                    _inspactor._levelUpMode.SetActive(true);
                    _inspactor._maxLevelImage.enabled = false;
                    _inspactor._maxLevel.text = string.Empty;
                    _inspactor._levelupButtonText.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Hangar_LevelUp);
                    break;
                // maxLevel reuses the level-up layout but labels the button as an upgrade,
                // matching SetLevelUpText with type 2.
                case EUpgradeMode.maxLevel:
                    _inspactor._powerUpMode.SetActive(false);
                    _inspactor._levelUpMode.SetActive(true);
                    _inspactor._maxLevelImage.enabled = false;
                    _inspactor._maxLevel.text = string.Empty;
                    _inspactor._levelupButtonText.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Hangar_Upgrade);
                    break;
                // upgradeComplete hides both mode objects and shows only the max-grade image and
                // message.
                case EUpgradeMode.upgradeComplete:
                    _inspactor._powerUpMode.SetActive(false);
                    _inspactor._levelUpMode.SetActive(false);
                    _inspactor._maxLevelImage.enabled = true;
                    _inspactor._maxLevel.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Module_Enchat_Already_MaxGrade);
                    break;
                // none changes no UI but is still stored below.
                default:
                    break;
            }
            _upgradeMode = mode;
        }

        // 아이템 슬롯에 있는 경험치의 합을 반환
        public int GetExp(int index)
		{
            // Returns the experience value reported by the single slot at index.
            return _inspactor._itemSlot[index].GetExp();
        }
    }
}
