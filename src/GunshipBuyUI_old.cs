/*
 * Shows a purchase panel for the gunship chosen in NewSelectGunshipUI and carries out the
 * purchase. Initialize reads the selected unit index and ownership state, then fills the stat
 * gauge, description, weapon slots, radar and engine slots and price, and sets the buy button.
 * OnBuy opens a yes/no popup that hands the unit index to CallBackBuyUnit. CallBackBuyUnit charges
 * dollars, creates the unit item, refreshes the tree and select lists, and saves. OnBuySucc
 * applies a numeric server result code to the same success UI, or shows an error popup. Closing
 * the completion popup with a true result re-runs Initialize.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using Random = UnityEngine.Random;

namespace TELRATO
{
    public class GunshipBuyUI_old : FrontEndUIBase
    {
        /// <summary>
        /// Row of the selected gunship, loaded in Initialize; the price lookup and the buy popup
        /// both key on its PlayerUnitIndex.
        /// </summary>
        private PlayerUnitData _playerUnitData;

        public UnityEngine.UI.Text _gunShipPay;
        /// <summary>
        /// Regular weapon slots, filled in order of the unit's weapon group list, so the array
        /// needs at least as many slots as the unit has groups.
        /// </summary>
        public GunshipBuyInWeaponUI[] _weaponInfo;
        /// <summary>
        /// Special slots: element 0 shows the radar and element 1 shows the engine, so the array
        /// needs at least two entries.
        /// </summary>
        public GunshipBuyInWeaponUI[] _spWeaponInfo;
        public GunshipModelManager _gunshipModelManager;
        public GunshipGaugeUI _gunshipGauge;
        public GunshipDescUI _gunshipDesc;

        /// <summary>
        /// Copied from NewSelectGunshipUI on every Initialize. A purchase sets it to Have, but the
        /// next Initialize overwrites it from that source.
        /// </summary>
        private EHaveState _haveState;

        public Button _buyGunship;

        public override void Initialize()
        {
            // The selection index and ownership state come from NewSelectGunshipUI, so that screen
            // must already hold the chosen gunship before this panel initializes.
            _playerUnitData = Singleton<TableManager>.instance.playerUnitTable.GetData(NewSelectGunshipUI.instance._buyGunshipIndex);
            _haveState = NewSelectGunshipUI.instance._haveState;

            if ( _gunshipGauge != null )
            {
                _gunshipGauge.SetGunshipIndex(_playerUnitData.PlayerUnitIndex);
            }

            if (_gunshipDesc != null)
            {
                _gunshipDesc.SetDescGunshipIndex(_playerUnitData.PlayerUnitIndex);
            }

            // Runs before any table lookups below, so the button reflects _haveState even if a
            // later step fails.
            BuyButtonStateUpdate();

            #region 무장 병기 표시

            List<WeaponBaseGroupData> groupdatalist = _playerUnitData.GetWeaponBaseGroupDataList();

            // Every slot is first set to icon -1 with no name, so slots the unit does not use stay
            // blank rather than keeping the previous gunship's weapon.
            for (int i = 0; i < _weaponInfo.Length; i++)
            {
                _weaponInfo[i].SetWeapon(-1, string.Empty);
            }
            for (int i = 0, cn = groupdatalist.Count; i < cn; i++)
            {
                // Each group is shown by its first weapon index only. Group i fills slot i.
                WeaponBaseData bdata = Singleton<TableManager>.instance.weaponbasetable.FindIndex(groupdatalist[i].WeaponIndexs[0]);

                _weaponInfo[i].SetWeapon(bdata._iHangar_Icon, Singleton<TableManager>.instance.language.GetLanguage(bdata._iNameStringIndex));
            }

            #endregion

            #region 특수 무장 병기 표시

            // 레이다
            if (_playerUnitData.RadarIndexs.Count > 0)
            {
                // Only the first radar index is shown. If the table has no entry for it, slot 0 is
                // left as it was.
                RadarData RadardData = Singleton<TableManager>.instance.radartable.Find(_playerUnitData.RadarIndexs[0]);

                if (RadardData != null)
                {
                    string strRadarName = Singleton<TableManager>.instance.language.GetLanguage(RadardData._NameStringIndex);

                    //기본 장착은 Idle인덱스로 찍는다 
                    _spWeaponInfo[0].SetWeapon(0, strRadarName);
                }
            }

            // 엔진
            if (_playerUnitData.EngineIndexs.Count > 0)
            {
                EngineData enginedata = Singleton<TableManager>.instance.enginetable.Find(_playerUnitData.EngineIndexs[0]);

                if (enginedata != null)
                {
                    string strEngineName = Singleton<TableManager>.instance.language.GetLanguage(enginedata._NameStringIndex);

                    //기본 장착은 Idle인덱스로 찍는다 
                    _spWeaponInfo[1].SetWeapon(0, strEngineName);
                }
            }

            #endregion

            #region 기체 구매 가격 설정

            // Uses the first tree entry whose PlayerUnitIndex matches. If none matches, the price
            // text keeps its previous value.
            foreach (KeyValuePair<int, PlayerUnitTreeData> pair in Singleton<TableManager>.instance.playerUnitTreeTable.GunshipTreeList)
            {
                if (pair.Value.PlayerUnitIndex == _playerUnitData.PlayerUnitIndex)
                {
                    int Price = 0;
                    // Dollar and Gold both display PriceValue unchanged. Any other price kind
                    // shows 0.
                    switch ((EItemType)pair.Value.PriceKind)
                    {
                        case EItemType.Dollar:
                            Price = pair.Value.PriceValue;
                            break;
                        case EItemType.Gold:
                            Price = pair.Value.PriceValue;
                            break;
                    }
                    // N0 adds digit grouping with no decimals, e.g. 12500 becomes "12,500" under a
                    // culture that uses commas.
                    _gunShipPay.text = string.Format("{0:N0}", Price);
                    break;
                }
            }
            #endregion

            // Runs only after the panel is populated.
            base.Initialize();
        }

        //가진 기체인지 아닌지 검사후 구매버튼 상태 셋팅
        void BuyButtonStateUpdate()
        {
            //구매가능
            if (_haveState == EHaveState.BuyAble)
            {
                // The label is the first Text found under the button. BuyAble is the only state
                // that leaves the button clickable.
                _buyGunship.interactable = true;
                _buyGunship.GetComponentInChildren<Text>().text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.GunshipBuy_Buy);
            }
            else
            {
                // 살수 없다면 이유를 표시
                if (_haveState == EHaveState.Have)
                {
                    _buyGunship.interactable = false;
                    _buyGunship.GetComponentInChildren<Text>().text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.GunshipBuy_Have);
                }
                else
                {
                    // Any state other than BuyAble or Have ends here, with the DisableBuy label.
                    _buyGunship.interactable = false;
                    _buyGunship.GetComponentInChildren<Text>().text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.GunshipBuy_DisableBuy);
                }
            }
        }

        public void OnBuy()
        {
            // Only the Have state is refused here. Other non-buyable states depend on the button
            // being non-interactable.
            if (_haveState == EHaveState.Have)
            {
                return;
            }

            if (_playerUnitData != null)
            {
                // The unit index is passed as the popup value and comes back as the object
                // argument of CallBackBuyUnit.
                Singleton<PopupUI>.instance.messagePopup.ShowPopup(EMessagePopupType.YesNO, EStrIndex.Popup_GunshipBuy, CallBackBuyUnit, _playerUnitData.PlayerUnitIndex);
            }
        }

        /// <summary>
        /// Handles the confirm popup. ret false means the user declined, and nothing changes.
        /// Otherwise the unit is bought locally, with the price checked against and taken from the
        /// dollar balance, whatever the tree entry's PriceKind says.
        /// </summary>
        public void CallBackBuyUnit(bool ret, object value)
        {
            if(ret == false)
            {
                return;
            }

            // Unboxes the int that OnBuy passed as the popup value.
            int unitIndex = (int)value;

            int iPrice = 0;

            foreach (KeyValuePair<int, PlayerUnitTreeData> pair in Singleton<TableManager>.instance.playerUnitTreeTable.GunshipTreeList)
            {
                if (pair.Value.PlayerUnitIndex == unitIndex)
                {
                    // If no tree entry matches, iPrice stays 0, so the purchase goes through for
                    // free.
                    iPrice = pair.Value.PriceValue;
                    break;
                }
            }

            // 달러 체크
            if (Singleton<InventoryManager>.instance.GetDollar() < iPrice)
            {
                // 달러가 부족합니다.메세지  출력 
                Singleton<PopupUI>.instance.messagePopup.ShowPopup(EMessagePopupType.OK, 11039, null, null );
            }
            else
            {
                // Money is removed before the unit item is created. The order of the refresh steps
                // below does not affect the stored result.
                Singleton<InventoryManager>.instance.RemoveMoney(EItemType.Dollar, iPrice);
                Singleton<ItemManager>.instance.CreateItem(EItemType.Unit, 1, 0, unitIndex, 0, 0); // 유닛

                _haveState = EHaveState.Have;

                // The old tree view may not exist. When it does, every tree item recomputes its
                // state so the newly owned unit is reflected.
                if (GunshipTreeUI_old._instance != null)
                {
                    foreach (KeyValuePair<int, GunshipTreeItem> pair in GunshipTreeUI_old._instance._gunshipTreeItems)
                    {
                        pair.Value.UpdateNormalState();
                    }
                }

                // 구매한 기체가 나오도록 목록 갱신
                FrontEndUI.instance._selectGunshipUI.AddNewGunship(unitIndex);

                // Choosing OK on this popup calls CallBackBuyComplete, which re-initializes the
                // panel.
                Singleton<PopupUI>.instance.messagePopup.ShowPopup(EMessagePopupType.OK, EStrIndex.Popup_GunshipReqBuy, CallBackBuyComplete, unitIndex);

                // Saves locally first. A SaveRequest is sent to the server only while UserData
                // reports Online.
                Singleton<UserData>.instance.OnSave();

                if (Singleton<UserData>.instance.Online)
                {
                    SaveRequest payload = new SaveRequest();
                    TSingleton<GameMsgHandler>.instance.OnSend(payload);
                }
            }
        }

        public void CallBackBuyComplete(bool ret, object value)
        {
            //원래는 상점 목록으로 나가는거였지만, 이건 별도의 팝업창이니
            //UI갱신만 하도록 바꾼다
            if (ret)
            {
                this.Initialize();
            }
        }

        private static GunshipBuyUI_old _Instance = null;

        /// <summary>
        /// Finds the component lazily the first time it is read and caches it. Returns null if no
        /// such object exists in the scene.
        /// </summary>
        public static GunshipBuyUI_old instance
        {
            get
            {
                if (null == _Instance)
                {
                    // Find가 느리다고해도, instance를 쓴다고해서 매 프레임마다 Find를 하겠는가... 아니지?
                    _Instance = FindObjectOfType<GunshipBuyUI_old>();
                }

                return _Instance;
            }
        }

        private void OnDestroy()
        {
            // Clears the cache so the next instance read searches the scene again instead of
            // returning a destroyed object.
            _Instance = null;
        }

        /// <summary>
        /// Applies a server purchase result. 0 runs the same UI updates as a local purchase,
        /// without charging money, creating the item or saving. Negative codes show a message.
        /// Codes not listed show nothing.
        /// </summary>
        public void OnBuySucc(int ret, int unitIndex)
        {
            if (ret == 0)
            {
                _haveState = EHaveState.Have;

                if (GunshipTreeUI_old._instance != null)
                {
                    foreach (KeyValuePair<int, GunshipTreeItem> pair in GunshipTreeUI_old._instance._gunshipTreeItems)
                    {
                        pair.Value.UpdateNormalState();
                    }
                }

                // 구매한 기체가 나오도록 목록 갱신
                FrontEndUI.instance._selectGunshipUI.AddNewGunship(unitIndex);

                Singleton<PopupUI>.instance.messagePopup.ShowPopup(EMessagePopupType.OK, EStrIndex.Popup_GunshipReqBuy, CallBackBuyComplete, unitIndex);
            }
            else
            {
                switch (ret)
                {
                    case -10: // 권한 부족
                        Singleton<PopupUI>.instance.messagePopup.ShowPopup(EMessagePopupType.OK, EStrIndex.Error_Message2, CallBackBuyComplete, unitIndex);
                        break;
                    case -20: // 중복 구매
                        Singleton<PopupUI>.instance.messagePopup.ShowPopup(EMessagePopupType.OK, EStrIndex.Error_Message2, CallBackBuyComplete, unitIndex);
                        break;
                    case -30: // 선행 권한 부족
                        Singleton<PopupUI>.instance.messagePopup.ShowPopup(EMessagePopupType.OK, EStrIndex.Error_Message2, CallBackBuyComplete, unitIndex);
                        break;
                    // -4 and -5 get currency-specific messages. The remaining listed codes share
                    // the generic error text. Every popup still routes to CallBackBuyComplete.
                    case -4: // 금화 부족
                        Singleton<PopupUI>.instance.messagePopup.ShowPopup(EMessagePopupType.OK, EStrIndex.Popup_ShortGold, CallBackBuyComplete, unitIndex);
                        break;
                    case -5: // 호프 부족
                        Singleton<PopupUI>.instance.messagePopup.ShowPopup(EMessagePopupType.OK, EStrIndex.Popup_ShortDollar, CallBackBuyComplete, unitIndex);
                        break;
                    case -6: // 구매티켓 부족
                        Singleton<PopupUI>.instance.messagePopup.ShowPopup(EMessagePopupType.OK, EStrIndex.Error_Message2, CallBackBuyComplete, unitIndex);
                        break;
                }
            }

        }
    }
}
