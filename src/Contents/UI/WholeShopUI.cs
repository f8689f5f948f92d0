using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using TELRATO;
using TELRATO.Contents;
using TELRATO.Contents.UI;

namespace TELRATO.Contents.UI
{
	/// <summary>
	/// 웬만한 아이템 사는 상점 UI -> 별빛 상점
	/// </summary>
	public class WholeShopUI : TELRATO.UI.Base<Panel_WholeShop>
	{
		protected List<ItemShopData>		_curListShopItem;
		protected EGameMode					_prevMode;
		protected System.Action				_closeAction;

		public WholeShopUI()
		{
			panelName			= "ui_Panel_WholeShop";
			panelVRName			= "ui_Panel_WholeShop_CURVED";
			layerName					= "Popup";
		}

		public void SetPrevMode(EGameMode prevMode)
		{
			_prevMode = prevMode;
		}

		/// <summary>
		/// Panel load시 호출
		/// </summary>
		public override void OnLoadPanel()
		{
			base.OnLoadPanel();

			//delegate 초기화
			_panel.Init(this, OnClickTap, OnChangePage, OnClickShopItem);
		}

		/// <summary>
		/// 상점 닫힐때 실행될 action 설정
		/// </summary>
		public void SetCloseAction(System.Action action)
		{
			// Removing first keeps the same action from being added twice; other actions stay and
			// all run on Hide.
			_closeAction -= action;
			_closeAction += action;
		}

		/// <summary>
		/// 활성화
		/// </summary>
		public override void Show()
		{
			base.Show();

			if(_panel != null)
			{
				_panel.Reset();
				_panel.UpdateLanguage();
			}

			// Default, Top Layer 없애기
			UIManager.instance.SetVisibleLayer(false, _canvasType, "Default");
			UIManager.instance.SetVisibleLayer(false, _canvasType, "Top");

			// Called without a null check, unlike the calls above, so the panel must be loaded by
			// now.
			_panel.GoLastSibling();

			UpdateMenu(false);
		}

		/// <summary>
		/// 비활성화
		/// </summary>
		public override void Hide()
		{
			base.Hide();

			// Default, Top Layer 살리기
			UIManager.instance.SetVisibleLayer(true, _canvasType, "Default");
			UIManager.instance.SetVisibleLayer(true, _canvasType, "Top");

			if (_closeAction != null)
			{
				_closeAction();
			}
		}
		
		/// <summary>
		/// last인 UI에서 Back키를 눌렀을 때 호출
		/// </summary>
		public override void OnLast()
		{
			// base.OnLast is not called here, unlike the other screens.
			TSingleton<CommandManager>.instance.UIInput(true, true, false);
		}

		/// <summary>
		/// Back 호출
		/// </summary>
		public override bool OnBack()
		{
			Hide();
			return false;
		}

		/// <summary>
		/// 페이지 UP
		/// </summary>
		public override bool OnPageUp()
		{
			_panel.OnChangePageByDelta(1);
			return false;
		}

		/// <summary>
		/// 페이지 DOWN
		/// </summary>
		public override bool OnPageDown()
		{
			_panel.OnChangePageByDelta(-1);
			return false;
		}

		/// <summary>
		/// 사라질 때 변수 클리어
		/// </summary>
		public void ClearUI()
		{
			_curListShopItem = null;
			// Resets to lobby so a later Back does not go to a stale mode.
			_prevMode = EGameMode.lobby;
		}

		/// <summary>
		/// 범위 설정 리턴
		/// </summary>
		protected List<ItemShopData> OnChangePage(int page, int packCountPerPage, ref int startIndex, ref int endIndex)
		{
			List<ItemShopData> listShopData = null;

			// 선택된 목록 없음
			if (_curListShopItem == null)
				return null;

			// Gives an inclusive index range. For example, 5 per page, page 2, 12 items: start 10,
			// end 14 clipped to 11.
			startIndex = packCountPerPage * page;

			int maxIndex = _curListShopItem.Count - 1;

			// 넘어간 페이지
			if (startIndex > maxIndex)
				return null;

			endIndex = packCountPerPage * (page + 1) - 1;

			if (endIndex > maxIndex)
				endIndex = maxIndex;

			// Returns the whole list; callers must read only startIndex..endIndex.
			listShopData = _curListShopItem;		

			return listShopData;
		}

		/// <summary>
		/// 상점 선택
		/// </summary>
		protected void OnClickTap(int shopKind)
		{
			_curListShopItem = Singleton<TableManager>.instance.itemShopTable.GetListItemShop(shopKind);
		}

		/// <summary>
		/// 품목 선택
		/// 아이템 구매 팝업
		/// </summary>
		protected void OnClickShopItem(ItemShopData shopData)
		{
			// Result codes: 0 bought, 100 not enough money, 101 over the stock limit, 901 no shop
			// data, 902 no pack data.
			int result = 0;

			if (shopData == null)
			{
				result = 901;
			}
			else
			{
				// 돈 체크
				MoneyElem money = Singleton<InventoryManager>.instance.GetMoney((EItemType)shopData.PriceKind);
			
				// A missing currency entry counts the same as not enough money.
				if (money == null || money.ItemValue < shopData.PriceValue)
				{
					if (money == null)
						Debug.LogError("재화정보가 없습니다");

					// 돈이 부족합니다
					result = 100;
				}
				else
				{
					ItemPackData itemPack = Singleton<TableManager>.instance.itemPackTable.Find(shopData.ItemPackIndex);

					bool hasEnoughBaseItemSlots = true;

					// 수량 제한 체크
					if (itemPack != null)
					{
						for (int i = 0, count = itemPack.ItemBaseIndexs.Count; i < count; i++)
						{
							int countItemBase = Singleton<InventoryManager>.instance.FIndItemOfIndexAtCount(EItemType.EquipItem, itemPack.ItemBaseIndexs[i]);

							// Each item in the pack is checked before anything is spent; if the
							// owned count plus the pack count would go past 999, the whole
							// purchase is rejected.
							if (countItemBase + itemPack.ItemCounts[i] > 999)
							{
								hasEnoughBaseItemSlots = false;

								// 장비를 999개 이상 가질 수 없습니다. 판매 후 구매 바랍니다.
								result = 101;
								break;
							}
						}
					}
					else
					{
						hasEnoughBaseItemSlots = false;
						//아이템 패키지 데이터 없음
						result = 902;
					}

					// 아이템 구매 겟또다제!! :: 돈 감소 및 아이템 생성
					if (hasEnoughBaseItemSlots)
					{
						// Money is only taken after every check has passed.
						AnalysisController.instance.LogEvent("purchased",
							"special item purchased",
							Singleton<TableManager>.instance.language.GetLanguage(itemPack.PackNameStringIndex),
							1);

						// 돈 감소
						int before = Singleton<InventoryManager>.instance.GetDollar();
						Singleton<InventoryManager>.instance.RemoveMoney((EItemType)shopData.PriceKind, shopData.PriceValue);
						UpdateDollarText(before, Singleton<InventoryManager>.instance.GetDollar());
						UpdateMenu(true);

						// 아이템 생성						
						for (int i = 0, count = itemPack.ItemBaseIndexs.Count; i < count; i++)
						{
							var itemBaseData = Singleton<TableManager>.instance.itemBaseTable.Find(itemPack.ItemBaseIndexs[i]);

							if (itemBaseData != null)
							{
								// Money is already taken, so a missing base entry only logs an
								// error and the rest of the pack is still created.
								Singleton<ItemManager>.instance
									.CreateItem(EItemType.EquipItem, itemPack.ItemCounts[i], 0, 0, itemPack.ItemBaseIndexs[i], itemBaseData.ItemEffect);
							}
							else
							{
								Debug.LogError("ItemBaseIndex 오류 : " + itemPack.ItemBaseIndexs[i]);
							}
						}
					}
				}				
			}

			OnClickShopItemResult(shopData, result);
		}

		/// <summary>
		/// 아이템 구매 팝업 아이템 클릭 결과
		/// </summary>
		protected void OnClickShopItemResult(ItemShopData shopData, int result)
		{
			// 시스템 메세지 & 로그
			switch (result)
			{
				case 100:
					TSingleton<ContentsManager>.instance._systemMsgUI.Message(Singleton<TableManager>.instance.language
						.GetLanguage(404404));
					break;

				case 101:
					TSingleton<ContentsManager>.instance._systemMsgUI.Message(Singleton<TableManager>.instance.language
						.GetLanguage(404402));
					break;

				case 901:
					Debug.LogError("shopData is null");
					break;

				case 902:
					Debug.LogError("PackIndex : " + shopData.ItemPackIndex + " 미존재 (ShopIndex : " + shopData.ItemShopIndex + ")");
					break;

				default:
					var sb = new StringBuilder();
					// Only reached with result 0, which always means shopData and the pack were
					// found above.
					var packData = Singleton<TableManager>.instance.itemPackTable.Find(shopData.ItemPackIndex);
					sb.Append(Singleton<TableManager>.instance.language.GetLanguage(packData.PackNameStringIndex));
					sb.Append(Singleton<TableManager>.instance.language.GetLanguage(404403));
					TSingleton<ContentsManager>.instance._systemMsgUI.Message(sb.ToString());
					break;
			}
		}

		/// <summary>
		/// 상점 메뉴 업데이트
		/// </summary>
		protected void UpdateMenu(bool ani = true)
		{
			if (_panel != null)
			{
				_panel.UpdateWholeShopMenu(Singleton<InventoryManager>.instance.GetGold(), Singleton<InventoryManager>.instance.GetDollar());
			}

			// Rerun after every menu refresh, because ammo cost depends on current funds.
			Singleton<AmmoCostCalculator>.instance.Calculate(false);
		}

		protected void UpdateDollarText(int start, int end)
		{
			_panel.UpdateDollarText(start, end);
		}
	}
}
