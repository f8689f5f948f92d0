/*
 * Fills the reward page shown after a battle. SetData stores the money total and the award;
 * Initialize, run later, shows either the item selection panel on normal stages or a fixed PVP
 * reward in the middle slot, then prints the money. Choosing a slot through OnItemClick swaps the
 * selection panel for the receive panel and draws the stored award into that slot. OnReStart and
 * OnMenu leave the page by clearing the mission manager, and OnReStart first copies the saved
 * restart position back into the campaign.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class ResultPageReward : SlidePanel
    {
        public Text _txtMoney;

        public Image[] _imgItem;
        public Text[] _txtItem;

        public RectTransform _panelSelect;
        public RectTransform _panelReceive;

        /// <summary>
        /// Indexed by award kind in ShowItems: 0 for weapons and unknown types, 1 for modules, 2
        /// for gold, 3 for dollars. ShowItemsPVP also uses slot 2.
        /// </summary>
        public Sprite[] spriteAward;

        AwardBaseData _listAward = null;

        /// <summary>
        /// A value of -1 means no result has been set, so Initialize leaves the money text empty
        /// until SetData stores a value of 0 or more.
        /// </summary>
        int _iResultMoney = -1;

        public override void Initialize()
        {
            _txtMoney.text = string.Empty;
            if(Singleton<CampaignManager>.instance.StageType == EStageType.PVP)
            {
                SetShowSelect(false);
                ShowItemsPVP();
            }
            else
            {
                SetShowSelect(true);
            }

            // Hides every item image on non-PVP stages. On PVP stages the images set by
            // ShowItemsPVP stay as they are.
            for (int i = 0, count = _imgItem.Length; i < count; i++)
            {
                if (_imgItem[i].gameObject.activeSelf == true &&
                    Singleton<CampaignManager>.instance.StageType != EStageType.PVP)
                {
                    _imgItem[i].gameObject.SetActive(false);
                }
            }

            if (_iResultMoney >= 0)
            {
                // The format adds group separators and keeps at least one digit: 1234567 becomes
                // 1,234,567, and 0 becomes 0.
                _txtMoney.text = string.Format("{0:##,##0}", _iResultMoney);
            }
        }

        public void SetData(int iResultMoney, AwardBaseData listAward)
        {
            if (listAward.DrawValue.Count == 0)
            {

            }
            _iResultMoney = iResultMoney;
            _listAward = listAward;
        }

        /// <summary>
        /// index only picks the item slot; the award drawn there is the one stored by SetData.
        /// </summary>
        public void OnItemClick(int index)
        {
            SetShowSelect(false);
            List<int> indexList = new List<int>() { 0, 1, 2 };
            ShowItems(index, _listAward);
            indexList.Remove(index);
        }

        /// <summary>
        /// Keeps the two panels opposite: the select panel takes the given value and the receive
        /// panel takes its inverse.
        /// </summary>
        void SetShowSelect(bool select)
        {
            if (_panelSelect != null &&
                _panelSelect.gameObject.activeSelf != select)
            {
                _panelSelect.gameObject.SetActive(select);
            }
            if (_panelReceive != null &&
                _panelSelect.gameObject.activeSelf == select)
            {
                _panelReceive.gameObject.SetActive(!select);
            }
        }

        /// <summary>
        /// Clears the slot's text and sprite, then fills them from the first entry of the award's
        /// type and value lists, so an award with several entries shows only its first. Weapon and
        /// module names come from the language table when the lookup finds the item. Gold and
        /// dollar awards show the amount, for example 2500 as 2,500.
        /// </summary>
        public void ShowItems(int index, AwardBaseData awardBaseData)
        {

            if (index < 0 || index >= _imgItem.Length)
            {
                Debug.LogError("Award Image Index Error " + index);
                return;
            }

            if (index < 0 || index >= _txtItem.Length)
            {
                Debug.LogError("Award Text Index Error " + index);
                return;
            }

            if (_imgItem[index] != null ||
                _txtItem[index] != null)
            {
                Text text = _txtItem[index];
                Image image = _imgItem[index];

                text.text = string.Empty;
                image.sprite = null;

                if (awardBaseData != null)
                {

                    // Types not listed below leave the text empty and use the weapon sprite.
                    switch ((EItemType)awardBaseData.AwardType[0])
                    {
                        case EItemType.Weapon:
                            WeaponBaseData weaponBase = Singleton<TableManager>.instance.weaponbasetable.FindIndex(awardBaseData.AwardValue[0]);

                            if (weaponBase != null)
                            {
                                text.text = Singleton<TableManager>.instance.language.GetLanguage(weaponBase._iNameStringIndex);
                            }
                            image.sprite = spriteAward[0];
                            break;
                        case EItemType.Module:
                            ModuleElem moduleElem = Singleton<TableManager>.instance.moduleTable.FindIndex(awardBaseData.AwardValue[0]);
                            if (moduleElem != null)
                            {
                                text.text = Singleton<TableManager>.instance.language.GetLanguage(moduleElem.NameStringIndex);
                            }
                            image.sprite = spriteAward[1];
                            break;
                        case EItemType.Gold:
                            text.text = string.Format("{0:##,##0}", awardBaseData.AwardValue[0]);
                            image.sprite = spriteAward[2];
                            break;
                        case EItemType.Dollar:
                            text.text = string.Format("{0:##,##0}", awardBaseData.AwardValue[0]);
                            image.sprite = spriteAward[3];
                            break;

                        default:

                            image.sprite = spriteAward[0];
                            break;
                    }

                    // The slot image is switched on only after a non-null award has been drawn
                    // into it.
                    if (image.gameObject.activeSelf == false)
                    {
                        image.gameObject.SetActive(true);
                    }

                }
            }
        }

        /// <summary>
        /// Shows only the middle slot, with a fixed amount of 100 and the gold sprite, and hides
        /// the outer slots. It writes slots 0 to 2 directly, so both arrays need at least three
        /// entries.
        /// </summary>
        public void ShowItemsPVP()
        {
            _imgItem[0].gameObject.SetActive(false);
            _imgItem[2].gameObject.SetActive(false);
            _imgItem[1].gameObject.SetActive(true);
            int n = 100;
            _txtItem[1].text = n.ToString();
            _imgItem[1].sprite = spriteAward[2];
        }

        public void OnReStart()
        {
            // Undoes the HUD and blur changes made by ResultPageExp.Initialize.
            Singleton<InGameUI>.instance.BattleUIVisible = true;
            CameraManager._Instance.SetBlurEnable(false);

            // The saved restart values are copied into the current episode, stage and difficulty
            // before the mission manager is cleared.
            Singleton<CampaignManager>.instance.episode = Singleton<CampaignManager>.instance.reStartEpi;
            Singleton<CampaignManager>.instance.stage = Singleton<CampaignManager>.instance.reStartStage;
            Singleton<CampaignManager>.instance.difficulty = Singleton<CampaignManager>.instance.reStartdiff;

            Singleton<MissionManager>.instance.Clear();

        }

        /// <summary>
        /// Turns the blur off but, unlike OnReStart, leaves the battle HUD hidden and the campaign
        /// position unchanged.
        /// </summary>
        public void OnMenu()
        {
            CameraManager._Instance.SetBlurEnable(false);
            Singleton<MissionManager>.instance.Clear();
        }
    }//end ResultPageReward
}
