/*
 * Builds one node of the gunship tree from table data. Initialize resolves the tree row and its
 * unit, registers the slot with the tree UI by slot index, and spawns one guide line per
 * requirement in the unit's use-limit group, tinting each by whether that required unit is owned.
 * EnableSlot derives the slot state from the open and calculation types, and assigning haveState
 * repaints the button sprites, label, status text and icons. Presses are forwarded with the unit
 * index through _onPress.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TELRATO.UI;
using System;

namespace TELRATO
{
    public class Item_GunshipTreeSelectSlot : MonoBehaviour
    {
        /// <summary>
        /// Guide-line grid: columns start at X 10, 300 apart; rows start at Y -113 and step 108
        /// downward.
        /// </summary>
        private const float _xStartPosGuideLine = 10;
        private const float _xDistPosGuideLine = 300;
        private const float _yStartPosGuideLine = -113;
        private const float _yDistPosGuideLine = -108;

        public List<Item_GunshipTreeGuideLine> _guideLine = new List<Item_GunshipTreeGuideLine>();
        public Button button;
        public Image _stateBackBG;
        public Text _haveText;

        /// <summary>
        /// Null when the table has no row for the slot index, in which case UpdateNormalState
        /// returns at once.
        /// </summary>
        PlayerUnitTreeData _UnitTreeData;
        PlayerUnitData _UnitData;

        public Sprite[] _SpriteLabel;
        public Sprite[] _SpriteLabelTab;
        public Sprite[] _SpriteHighligh;

        public Image unitIcon;
        public Image unitLevelIcon;

        EHaveState _eHaveState;
        public int _gunshipIndex;
        public Action<int, EHaveState> _onSelectSlot;

        public Action<bool, int, Transform> _onPress;

        public void Initialize(int unitTreeSlotIndex)
        {
            _UnitTreeData = Singleton<TableManager>.instance.playerUnitTreeTable.GetData(unitTreeSlotIndex);

            if(_UnitTreeData != null)
                 _UnitData = Singleton<TableManager>.instance.playerUnitTable.GetData(_UnitTreeData.PlayerUnitIndex);
            
            if(_UnitData != null)
                _gunshipIndex = _UnitData.PlayerUnitIndex;
            else
                Debug.LogError("해당 PlayerUnitIndex 에 맞는 값이 존재하지 않습니다.( " + _UnitTreeData.PlayerUnitIndex + " )");
            
            // Runs before any guide line is created below, so its orange tint loop finds an empty
            // _guideLine here and only affects later calls.
            UpdateNormalState();

            TSingleton<ContentsManager>.instance._gunshipTreeUI._gunshipTreeItems.Add(unitTreeSlotIndex, this);

            UseLimitGroupData useLimitGroup = Singleton<TableManager>.instance.useLimitGroup.GetData(_UnitTreeData.UseLimitGroupIndex);

            if(useLimitGroup == null)
                return;

            //선 그리기
            for(int i = 0; i < useLimitGroup._LimitTypes.Count; i++)
            {
                GameObject prefab = ResourceManager.instance.LoadResource<GameObject>("ui_Item_GunshipTreeGuideLine_CURVED", true, true);
                TSingleton<ContentsManager>.instance._gunshipTreeUI.SetPositionData(prefab.transform);

                // Slot indices hold the grid position in two 1-based digits, tens for column and
                // units for row: slot 23 gives xIndex 1 and yIndex 2, so X 310 and Y -329.
                int xIndex = unitTreeSlotIndex / 10 - 1;
                int yIndex = unitTreeSlotIndex % 10 - 1;

                ETreeGuideLine guideLineDir = ETreeGuideLine.DepthSame;
                // Row difference between this slot and the required slot; non-negative maps
                // directly to the enum value, negative to its magnitude plus 4. Own row 3 and
                // required row 5 give -2, so value 6.
                int checkVal = useLimitGroup._LimitValues[i] % 10;
                int returnVal = unitTreeSlotIndex % 10 - checkVal;

                if (returnVal >= 0)
                    guideLineDir = (ETreeGuideLine)returnVal;
                else
                    guideLineDir = (ETreeGuideLine)(returnVal * (-1) + 4);

                // Same column overrides the row-based choice: DepthUp when the required row number
                // is not greater than this one, otherwise DepthDown.
                int horizontalVal = useLimitGroup._LimitValues[i] / 10 - unitTreeSlotIndex / 10;

                if (horizontalVal == 0)
                {
                    if (returnVal >= 0)
                        guideLineDir = ETreeGuideLine.DepthUp;
                    else
                        guideLineDir = ETreeGuideLine.DepthDown;
                }

                Item_GunshipTreeGuideLine guideLineCompoenent = prefab.GetComponent<Item_GunshipTreeGuideLine>();
                guideLineCompoenent.ChangeGuideLineSprite(guideLineDir, _xStartPosGuideLine + (xIndex * _xDistPosGuideLine) , (yIndex * _yDistPosGuideLine) + _yStartPosGuideLine) ;
                _guideLine.Add(guideLineCompoenent);

                // An owned requirement keeps the line white; otherwise it gets the disabled
                // sprite, using the index ChangeGuideLineSprite just set, and a dark tint.
                if (Singleton<InventoryManager>.instance.FIndItemOfIndexAtCount(EItemType.Unit, useLimitGroup._LimitKinds[i]) > 0)
                {
                    prefab.GetComponentInChildren<Image>(true).color = new Color32(255, 255, 255, 255);
                }
                else
                {
                    guideLineCompoenent.ChangeLineType(false);
                    prefab.GetComponentInChildren<Image>(true).color = new Color32(26, 34, 44, 255);
                }
            }

            

            // The Button component is disabled, so the node takes no clicks, and its unit icon is
            // hidden.
            if(_UnitTreeData.OpenType == (int)EOpenType.PLAY_COMPLETE)
            {
                button.interactable = true;
                button.enabled = false;
                unitIcon.gameObject.SetActive(false);  
            }                
        }

        /// <summary>
        /// A positive group index sends EnableSlot's result through the haveState setter; owning
        /// the unit then overrides it with Have, repainting again. With group index 0 and the unit
        /// not owned, the previous state stays.
        /// </summary>
        public void UpdateNormalState()
        {
            if (_UnitTreeData == null)
                return;

            if(_UnitTreeData.UseLimitGroupIndex > 0)
            {
                UseLimitGroupData useLimitTypeData = Singleton<TableManager>.instance.useLimitGroup.GetData(_UnitTreeData.UseLimitGroupIndex);
                haveState = EnableSlot(_UnitTreeData.OpenType, useLimitTypeData._CalculateType);

                for (int i = 0; i < _guideLine.Count; i++)
                {
                    // Lines of a coming or buyable node turn orange, replacing the tint set in
                    // Initialize.
                    if (haveState == EHaveState.Comming || haveState == EHaveState.BuyAble)
                    {
                        _guideLine[i].GetComponent<Image>().color = new Color32(255, 166, 9, 255);
                    }
                }
            }            
            else if(_UnitTreeData.UseLimitGroupIndex < 0)
                Debug.LogError("Use Limit Group Index 값이 이상합니다.");

            if(Singleton<InventoryManager>.instance.FIndItemOfIndexAtCount(EItemType.Unit, _UnitTreeData.PlayerUnitIndex) > 0)
                haveState = EHaveState.Have;
        }

        /// <summary>
        /// Each assignment repaints the slot; the Have branch and the icon lookup at the end read
        /// _UnitData, so the unit row must exist.
        /// </summary>
        public EHaveState haveState
        {
            get
            {
                return _eHaveState;
            }
            set
            {
                if(_stateBackBG.gameObject.activeSelf == false)
                    _stateBackBG.gameObject.SetActive(true);

                _eHaveState = value;
                SpriteState state;
                state = new SpriteState();
                // SpriteState is a struct, so it is filled locally and assigned back whole; the
                // tab sprites are indexed by the state's integer value.
                state.disabledSprite = _SpriteLabelTab[(int)_eHaveState];
                state.pressedSprite = _SpriteLabelTab[(int)_eHaveState];
                if(_eHaveState == EHaveState.Comming)
                    state.highlightedSprite = _SpriteHighligh[0];
                else
                    state.highlightedSprite = _SpriteHighligh[1];
                button.spriteState = state;

                bool existsProductMeta = Singleton<IAPManager>.instance.HasProduct();

                switch (_eHaveState)
                {
                    case EHaveState.BuyAble:
                    {
                        if(button.gameObject.activeSelf == false)
                            button.gameObject.SetActive(true);

                        if(unitLevelIcon.gameObject.activeSelf != false)
                            unitLevelIcon.gameObject.SetActive(false);

                        // When HasProduct is false the buy label becomes the unlock-full-game
                        // prompt instead.
                        if ( existsProductMeta )
                            _haveText.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.GunshipBuy_Buy);
                        else
                            _haveText.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.GunshipBuy_UnlockFullGame);
                        _haveText.color = new Color32(255, 168, 0, 255);
                        break;
                    }   
                    
                    case EHaveState.CannotBuy:
                    {
                        if(unitLevelIcon.gameObject.activeSelf != false)
                            unitLevelIcon.gameObject.SetActive(false);

                        if ( existsProductMeta )
                        {
                            _haveText.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.GunshipBuy_DisableBuy);
                            _haveText.color = new Color32(255, 255, 255, 37);
                        }
                        else
                        {
                            _haveText.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.GunshipBuy_UnlockFullGame);
                            _haveText.color = new Color32(255, 168, 0, 255);
                        }
                        
                        break;
                    }

                    case EHaveState.Have:
                    {
                        if(button.gameObject.activeSelf == false)
                            button.gameObject.SetActive(true);

                        int level = Singleton<UserData>.instance.Unit.GetLevel(_UnitData.PlayerUnitIndex);
                        
                        // Level 0 or below hides the badge; otherwise the level is used directly
                        // as an index into _imageLevelS.
                        if (level <= 0)
                        {
                            if(unitLevelIcon.gameObject.activeSelf != false)
                                unitLevelIcon.gameObject.SetActive(false);
                        }   
                        else
                        {
                            if(unitLevelIcon.gameObject.activeSelf != true)
                                unitLevelIcon.gameObject.SetActive(true);

                            unitLevelIcon.GetComponent<Image>().sprite = 
                            FrontEndUI.instance._imageLevelS[Singleton<UserData>.instance.Unit.GetLevel(_UnitData.PlayerUnitIndex)];
                        }
                            

                        _haveText.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.GunshipBuy_Have);    
                        _haveText.color = new Color32(255, 255, 255, 255);
                        break;
                    }

                    // Comming has no case and lands here, logging an error; the background and
                    // icon below are still assigned.
                    default:
                        Debug.LogError("EHaveState 값이 이상합니다.");
                        break;
                }

                _stateBackBG.sprite = _SpriteLabel[(int)_eHaveState];   
                unitIcon.sprite = UIManager.instance._uiResources._spriteGunshipIcon[_UnitData.Icon];
            }
        }

        /// <summary>
        /// openType NONE gives Comming and calculation NONE gives BuyAble, with no inventory check.
        /// For AND, any missing unit gives CannotBuy and all present gives BuyAble. For OR, the
        /// first owned unit gives BuyAble and none gives CannotBuy. An empty list yields BuyAble
        /// for AND and CannotBuy for OR.
        /// </summary>
        EHaveState EnableSlot(int openType, int limitType)
        {
            if(openType == (int)EOpenType.NONE)
                return EHaveState.Comming;
            else if(limitType == (int)ECalculateType.NONE)
                return EHaveState.BuyAble;

            UseLimitGroupData limitGroupData = Singleton<TableManager>.instance.useLimitGroup.GetData(_UnitTreeData.UseLimitGroupIndex);                        
            
            for(int i = 0; i < limitGroupData._LimitTypes.Count; i++)
            {
                UnitElem unitData = Singleton<InventoryManager>.instance.FindItemOfIndexAtFirst<UnitElem>(EItemType.Unit, limitGroupData._LimitKinds[i]);

                if(unitData == null && limitType == (int)ECalculateType.AND)
                    return EHaveState.CannotBuy;

                if(Singleton<InventoryManager>.instance.FIndItemOfIndexAtCount(EItemType.Unit, limitGroupData._LimitKinds[i]) > 0
                && limitType == (int)ECalculateType.OR)
                    return EHaveState.BuyAble;
            }

            if(limitType == (int)ECalculateType.AND)
                return EHaveState.BuyAble;

            return EHaveState.CannotBuy;
        }

        /// <summary>
        /// Invokes _onPress with no null check, so it must be assigned before any press.
        /// </summary>
        public void OnPress(bool press)
        {
            _onPress.Invoke(press, _UnitTreeData.PlayerUnitIndex, transform);
        }
    }
}
