/*
 * Builds and refreshes one slot of the gunship tree. Initialize looks up the slot's tree row and
 * unit data, sets the name, computes the ownership state through UpdateNormalState, registers the
 * slot in GunshipTreeUI_old._instance, and then spawns one GunshipTreeGuideLine per entry in the
 * slot's limit group, colouring each by whether that prerequisite unit is owned. Assigning
 * haveState is what redraws the slot: background, button sprite states, level badge and icon all
 * follow the state. EnableSlot derives the state from the open type, the limit calculation type
 * and the inventory.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class GunshipTreeItem : MonoBehaviour
    {
#region 멤버 변수 ================================================================================================================================================
        // 거리(Dist)
        private const float _xStartPosGuideLine = 175.5f;
        /// <summary>
        /// Guide lines are laid out on a grid: x grows by 240 per tens digit of the slot index and
        /// y drops by 125 per ones digit.
        /// </summary>
        private const float _xDistPosGuideLine = 240;
        private const float _yStartPosGuideLine = -170f;
        private const float _yDistPosGuideLine = -125;

        private Button button;
        public Image _stateBackBG;
        private PlayerUnitTreeData _UnitTreeData;
        private PlayerUnitData _UnitData;

        public Sprite[] _SpriteLabel;
        public Sprite[] _SpriteLabelTab;
        public Sprite _comming;

        public Image unitIcon;
        public Image unitLevelIcon;
        public Text gunshipName;

        public Sprite _SpriteEnable;

        public List<GunshipTreeGuideLine> _guideLine = new List<GunshipTreeGuideLine>();

        private EHaveState _eHaveState;

        public void Initialize(int unitTreeSlotIndex)
        {
            button = GetComponent<Button>();
            _UnitTreeData = Singleton<TableManager>.instance.playerUnitTreeTable.GetData(unitTreeSlotIndex);
            if (_UnitTreeData != null)
            {
                _UnitData = Singleton<TableManager>.instance.playerUnitTable.GetData(_UnitTreeData.PlayerUnitIndex);
            }
            if (_UnitData != null)
            {
                string ModelNum = Singleton<TableManager>.instance.language.GetLanguage(_UnitData.ModelNum);
                string UnitName = Singleton<TableManager>.instance.language.GetLanguage(_UnitData.UnitName);

                gunshipName.text = string.Format("{0} {1}", ModelNum, UnitName);
            }
            else
                Debug.LogError("해당 PlayerUnitIndex 에 맞는 값이 존재하지 않습니다.( " + _UnitTreeData.PlayerUnitIndex + " )");

            // Runs before any guide line exists, so its guide-line recolouring has nothing to
            // touch yet; the lines get their colour in the loop below.
            UpdateNormalState();

            // Keyed by slot index; Dictionary.Add throws if the same slot is initialized twice
            // without the dictionary being cleared.
            GunshipTreeUI_old._instance._gunshipTreeItems.Add(unitTreeSlotIndex, this);

            /// Gunship Tree 제한 분기
            UseLimitGroupData limitData = Singleton<TableManager>.instance.useLimitGroup.GetData(_UnitTreeData.UseLimitGroupIndex);
            if (limitData == null)
            {
                // Without a limit group no guide lines are made, and the OpenType 2 handling at
                // the end is skipped too.
                return;
            }
            for (int i = 0; i < limitData._LimitTypes.Count; ++i)
            {
                GameObject tailObj = Singleton<ResourceManager>.instance.LoadResource<GameObject>("UI/GunshipTreeGuideLine");
                tailObj.transform.SetParent(GunshipTreeUI_old._instance._scrollListItem);

                // The slot index holds the grid position in its digits: tens is the row along x,
                // ones the column along y. For slot 23, row is 1 and column is 2, giving a line at
                // x 175.5 + 240 = 415.5 and y -170 - 250 = -420.
                int row = unitTreeSlotIndex / 10 - 1;
                int column = unitTreeSlotIndex % 10 - 1;

                ETreeGuideLine eGuideLine = new ETreeGuideLine();
                // The prerequisite's ones digit is compared with this slot's: slot 23 with
                // prerequisite 12 gives differenceY 1, cast straight to that enum value, while
                // prerequisite 14 gives -2, stored as 2 + 4 = 6.
                int onY = limitData._LimitValues[i] % 10;
                int differenceY = unitTreeSlotIndex % 10 - onY;
                if (differenceY >= 0)
                {
                    eGuideLine = (ETreeGuideLine)differenceY;
                }
                else
                {
                    eGuideLine = (ETreeGuideLine)(differenceY * -1 + GunshipTreeGuideLine._DirChangeLevel);
                }
                int onX = limitData._LimitValues[i] / 10 - unitTreeSlotIndex / 10;
                // When the prerequisite has the same tens digit, the kind is replaced by DepthUp
                // or DepthDown; for slot 23 and prerequisite 21, onX is 0 and differenceY is 2, so
                // DepthUp.
                if (onX == 0)
                {
                    if (differenceY >= 0)
                    {
                        eGuideLine = ETreeGuideLine.DepthUp;
                    }
                    else
                    {
                        eGuideLine = ETreeGuideLine.DepthDown;
                    }
                }

                GunshipTreeGuideLine gunshipTreeGuideLine = tailObj.GetComponent<GunshipTreeGuideLine>();
                // Positions come from this slot's own row and column, not the prerequisite's.
                gunshipTreeGuideLine.ChangeGuideLineSprite(eGuideLine, _xStartPosGuideLine + row * _xDistPosGuideLine, column * _yDistPosGuideLine + _yStartPosGuideLine);

                _guideLine.Add(gunshipTreeGuideLine);

                // Orange marks a prerequisite unit already in the inventory, grey-blue one that is
                // not.
                if (Singleton<InventoryManager>.instance.FindItemOfIndex<UnitElem>(EItemType.Unit, limitData._LimitKinds[i]) != null)
                {
                    tailObj.GetComponent<Image>().color = new Color32(255, 166, 9, 255);
                }
                else
                {
                    tailObj.GetComponent<Image>().color = new Color32(190, 207, 210, 255);
                }
            }

            // OpenType 2 disables the Button component while leaving interactable set, replaces
            // the name and hides the unit icon.
            if (_UnitTreeData.OpenType == 2)
            {
                this.button.interactable = true;
                this.button.enabled = false;
                gunshipName.text = "Comming Soon";
                unitIcon.gameObject.SetActive(false);
            }
        }

        public void UpdateNormalState()
        {
            if (_UnitTreeData == null) return;

            if (_UnitTreeData.UseLimitGroupIndex > 0)
            {
                UseLimitGroupData limitData = Singleton<TableManager>.instance.useLimitGroup.GetData(_UnitTreeData.UseLimitGroupIndex);
                // Assigning the property triggers the full visual refresh in its setter.
                haveState = EnableSlot(_UnitTreeData.OpenType, limitData._CalculateType);
                for(int i = 0; i < _guideLine.Count; ++i)
                {
                    // Every guide line turns orange when the state's value is 0 or BuyAble; other
                    // states leave the colours set in Initialize.
                    if ((int)haveState == 0 || haveState == EHaveState.BuyAble)
                        _guideLine[i].GetComponent<Image>().color = new Color32(255, 166, 9, 255);
                        
                }
            }
            else if (_UnitTreeData.UseLimitGroupIndex != 0)
            {
                Debug.LogError("Use Limit Group Index 값이 이상합니다.");
            }
            // Owning at least one of this unit overrides whatever EnableSlot decided and redraws
            // the slot as Have; this also runs for slots with no limit group.
            if ((int)Singleton<InventoryManager>.instance.FIndItemOfIndexAtCount(EItemType.Unit, _UnitTreeData.PlayerUnitIndex) > 0)
            {
                haveState = EHaveState.Have;

            }
        }

        public EHaveState haveState
        {
            get
            {
                return _eHaveState;
            }
            set
            {
                if (!_stateBackBG.gameObject.activeSelf)
                {
                    _stateBackBG.gameObject.SetActive(true);
                }
                _eHaveState = value;
                gunshipName.color = new Color32(2, 24, 30, 255);

                SpriteState state = new SpriteState();
                state.disabledSprite = _comming;
                // The state's integer value indexes _SpriteLabelTab here and _SpriteLabel below,
                // so both arrays need an entry for every state that can be assigned.
                state.highlightedSprite = _SpriteLabelTab[(int)_eHaveState];
                state.pressedSprite = _SpriteLabelTab[(int)_eHaveState];
                button.spriteState = state;

                switch (_eHaveState)
                {
                    case EHaveState.BuyAble:
                        if (!button.gameObject.activeSelf)
                        {
                            button.gameObject.SetActive(true);
                        }
                        if (unitLevelIcon.gameObject.activeSelf)
                        {
                            unitLevelIcon.gameObject.SetActive(false);
                        }
                        
                        break;
                    case EHaveState.CannotBuy:
                        if (unitLevelIcon.gameObject.activeSelf)
                        {
                            unitLevelIcon.gameObject.SetActive(false);
                        }
                        break;
                    case EHaveState.Have:
                        if (!button.gameObject.activeSelf)
                        {
                            button.gameObject.SetActive(true);
                        }
                        int nLevel = Singleton<UserData>.instance.Unit.GetLevel(_UnitData.PlayerUnitIndex);

                        // A level of zero or less hides the badge; otherwise the badge shows the
                        // sprite for that level, replaced by the upgrade mark when the unit's
                        // UpgradeIndex is above zero.
                        if (nLevel <= 0)
                        {
                            if (unitLevelIcon.gameObject.activeSelf)
                            {
                                unitLevelIcon.gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            if (!unitLevelIcon.gameObject.activeSelf)
                            {
                                unitLevelIcon.gameObject.SetActive(true);
                            }
                            unitLevelIcon.GetComponent<Image>().sprite = FrontEndUI.instance._imageLevelS[Singleton<UserData>.instance.Unit.GetLevel(_UnitData.PlayerUnitIndex)];
                            UnitElem unitElem = Singleton<UserData>.instance.Unit.Find(_UnitData.PlayerUnitIndex);
                            if(unitElem.UpgradeIndex > 0)
                            {
                                unitLevelIcon.sprite = FrontEndUI.instance._imageUpgradeMark;
                            }
                        }
                        break;
                    // States other than the three listed only log here; the background and icon
                    // below are still assigned.
                    default:
                        Debug.LogError("EHaveState 값이 이상합니다.");
                        break;
                }

                _stateBackBG.sprite = _SpriteLabel[(int)_eHaveState];

                unitIcon.sprite = FrontEndUI.instance._imageGunshipIcon[_UnitData.Icon];
            }
        }

        public void SetActive(bool active)
        {
            if (this.gameObject.activeSelf != active)
            {
                this.gameObject.SetActive(active);
            }
        }

        public void OnBuy()
        {
            // 신형기 구입창 설정
            NewSelectGunshipUI.instance.SetBuyGunship(_UnitData.PlayerUnitIndex, _eHaveState);

            // The buy window is given the unit and its current state before the lobby changes to
            // the gunship-buy mode.
            TSingleton<ContentsManager>.instance._tmpLobbyUI.ChangeMode(EGameMode.gunshipBuy);
        }
        
        /// <summary>
        /// Slot 활성화
        /// </summary>
        /// <param name="openType">CommingSoonable = 0, Enable = 1, Comming = 2</param>
        /// <param name="limitType">Buy = 0,OrUnit = 2</param>
        /// <returns></returns>
        private EHaveState EnableSlot(int openType, int limitType)
        {
            // openType 0 wins over any limit check.
            if (openType == 0)
            {
                return EHaveState.Comming;
            }
            // A limit type of 0 has no prerequisite, so the unit is buyable.
            if(limitType == 0)
            {
                return EHaveState.BuyAble;
            }
            
            // The loop walks _LimitTypes by count but reads _LimitKinds, so both lists need the
            // same length; for limitType 1 a single unowned prerequisite makes the slot CannotBuy,
            // so all must be owned.
            UseLimitGroupData limitData = Singleton<TableManager>.instance.useLimitGroup.GetData(_UnitTreeData.UseLimitGroupIndex);
            for (int i = 0; i < limitData._LimitTypes.Count; ++i)
            {
                if (Singleton<InventoryManager>.instance.FindItemOfIndex<UnitElem>(EItemType.Unit, limitData._LimitKinds[i]) == null 
                    && limitType == 1)
                {
                    return EHaveState.CannotBuy;
                }
                // For limitType 2 the check is on this slot's own unit: owning it already gives
                // CannotBuy.
                if (Singleton<InventoryManager>.instance.FIndItemOfIndexAtCount(EItemType.Unit, _UnitTreeData.PlayerUnitIndex) > 0 
                    && limitType == 2)
                {
                    return EHaveState.CannotBuy;
                }
            }
            // Only limitType 1 becomes BuyAble after the loop; with an empty limit list it does so
            // without any check.
            if (limitType == 1)
            {
                return EHaveState.BuyAble;
            }
            return EHaveState.CannotBuy;
        }
#endregion
    }
}
