/*
 * Builds the gunship upgrade tree. Each tree table entry spawns a slot object placed by its entry
 * key, gets tooltip and click handlers, and has its gunship index added to the top menu's list. A
 * rebuild runs only when _isReset is set; Clear, the language callback and a purchase set it
 * before UpdateTree runs. Picking a slot previews the gunship, stores its index in
 * selectPlayerUnitIndex for the buy screens and switches the lobby to gunshipBuy.
 */
using UnityEngine;
using System.Collections.Generic;
using TELRATO.Languages;

namespace TELRATO.Contents.UI
{
	public class GunshipTreeUI : TELRATO.UI.Base<Panel_GunshipTree>
	{
		/// <summary>
		/// Cleared on every rebuild; GunshipBuyUI walks it and uses its keys as tree table rows.
		/// </summary>
		public Dictionary<int, Item_GunshipTreeSelectSlot> _gunshipTreeItems { get; set; }
		/// <summary>
		/// Gunship index chosen in the tree and shared with the buy screens, which treat 0 as no
		/// choice.
		/// </summary>
		public int selectPlayerUnitIndex = 0;
		/// <summary>
		/// Layout in panel units: columns are 300 apart, and rows are 108 apart going downward.
		/// </summary>
		private const float _xStartPos = 18.0f;
		private const float _xDistPos = 300.0f;
		private const float _yStartPos = -59.0f;
		private const float _yDistPos = -108.0f;
		[HideInInspector]
		public int _maxSlotNumber = 0;
		
		public bool _isReset = true;
		
		public GunshipTreeUI()
		{
			panelName = "ui_Panel_GunshipTree";
			panelVRName = "ui_Panel_GunshipTree_CURVED";
		}
		
		public override void OnLoadPanel()
		{
			base.OnLoadPanel();
			// The dictionary must exist before UpdateTree, which enumerates it.
			TSingleton<ContentsManager>.instance._gunshipTreeUI._gunshipTreeItems = new Dictionary<int, Item_GunshipTreeSelectSlot>();
			UpdateTree();
			
			// Runs after UpdateTree because it needs _maxSlotNumber from it; it places one tier
			// label per tier column.
			SetTierData();
		}
		
		public override void Clear ()
		{
			_isReset = true;
		}
		
		void SetTierData()
		{
			for(int i = 0; i < _maxSlotNumber; ++i)
			{
				GameObject tierObj = Singleton<ResourceManager>.instance.LoadResource<GameObject>("ui_Item_GunshipTreeTierText_CURVED");
				_panel.SetPositionData(tierObj.transform);
				tierObj.transform.localScale = Vector3.one;	
				tierObj.transform.localRotation = Quaternion.identity;
				tierObj.GetComponent<Item_GunshipTreeTierSlot>().SetText(Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.GunshipTree_Tier)+(i+1));
				// Tier 1 (i = 0) sits at x = -163 + 300 = 137, tier 2 at 437.
				tierObj.transform.localPosition = new Vector3(-163.0f + _xDistPos*(i+1), -32.0f, 0.0f);				
			}
		}
		
		public override void Show()
		{						
			base.Show();			
			if(_panel == null)
			{				
				return;
			}			
			
			// Unregistering first keeps a single language callback across repeated shows.
			Singleton<LanguageManager>.instance.UnregistLanguage(ChangeLanguage);
			Singleton<LanguageManager>.instance.RegistLanguage(ChangeLanguage);	
			
			_panel.GoLastSibling();
		}
		
		public override void Hide ()
		{
			TSingleton<ContentsManager>.instance._tooltipUI.Hide();			
			base.Hide ();
		}
		
		public void ChangeLanguage()
		{
			Clear();
			UpdateTree();
		}
				
		public void UpdateTree()
		{			
			if(!_isReset)
			{
				return;
			}
			
			// Cleared at the start, so a later call without a new reset returns early.
			_isReset = false;
						
			// 기존 오브젝트들을 전부 삭제			
			var enumerator = TSingleton<ContentsManager>.instance._gunshipTreeUI._gunshipTreeItems.GetEnumerator();
			int i;
			// Destroys each slot's guide lines and then the slot itself.
			while(enumerator.MoveNext())
			{
				for(i = 0; i < enumerator.Current.Value._guideLine.Count; ++i)
				{
					GameObject.Destroy(enumerator.Current.Value._guideLine[i].gameObject);
				}	
				GameObject.Destroy(enumerator.Current.Value.gameObject);
			}
			TSingleton<ContentsManager>.instance._gunshipTreeUI._gunshipTreeItems.Clear();	
			TSingleton<ContentsManager>.instance._gunshipTreeTopMenuUI.listTreeUnitIndex.Clear();
			
			// 슬롯을 배치
			foreach(var item in Singleton<TableManager>.instance.playerUnitTreeTable.GunshipTreeList)
			{
				GameObject unitObj = Singleton<ResourceManager>.instance.LoadResource<GameObject>("ui_Item_GunshipTreeSelectSlot_CURVED");

				// The key holds tier and row: key 23 gives column 1, row 2, tier 2, placed at
				// (318, -275).
				int x = (item.Key/10)-1;
				int y = (item.Key%10)-1;
				
				// 최대 Tier번호
				int tier = (item.Key/10);
				if(_maxSlotNumber < tier)				
				{
					_maxSlotNumber = tier;
				}
				_panel.SetPositionData(unitObj.transform);				
				unitObj.transform.localPosition = new Vector3(x*_xDistPos + _xStartPos, y*_yDistPos + _yStartPos, 0);
				unitObj.transform.localScale = Vector3.one;
				unitObj.transform.localRotation = Quaternion.identity;
				
				Item_GunshipTreeSelectSlot slot = unitObj.GetComponent<Item_GunshipTreeSelectSlot>();
									
				slot.Initialize(item.Value.UnitTreeSlotIndex);

				slot._onPress = OnTooltip;
				slot._onSelectSlot = OnSelectSlot;				
						
				// A click plays a sound and passes the slot's gunship index and haveState at that
				// moment to _onSelectSlot.
				slot.button.onClick.AddListener(()=>
				{					
					_panel.OnClickSound();
					slot._onSelectSlot(slot._gunshipIndex, slot.haveState);
				});			
				
				TSingleton<ContentsManager>.instance._gunshipTreeTopMenuUI.listTreeUnitIndex.Add(slot._gunshipIndex);
			}
			// Scroll width comes from the tier count: 4 tiers give 3 × 406 = 1218.
			_panel.SetScrollLIstItemSize(new Vector2((_maxSlotNumber-1)*406.0f, 600.0f));
		}

		public void SetPositionData(Transform tf)
		{
			_panel.SetPositionData(tf);
		}		
		
		void OnSelectSlot(int index, EHaveState state)
		{						
			TSingleton<ContentsManager>.instance._gunshipSelectUI.LoadGunship(index);
			selectPlayerUnitIndex = index;
			TSingleton<ContentsManager>.instance._tmpLobbyUI.ChangeMode(EGameMode.gunshipBuy);
		}
		
		void OnTooltip(bool press, int index, Transform trans)
		{			
			if(press)
			{
				TSingleton<ContentsManager>.instance._tooltipUI.ShowGunship(trans, index);		
			}
			else
			{
				TSingleton<ContentsManager>.instance._tooltipUI.Hide();
			}
		}		
		
		/// <summary>
		/// A horizontal slide scrolls the tree and reports the input as handled.
		/// </summary>
		public override bool OnPageSlideX (float intensity)
		{
			_panel.MoveTreeUI(intensity);			
			return true;
		}
		
		public override void OnLast()
		{
			base.OnLast();						
			TSingleton<CommandManager>.instance.UIInput(false, true, false);
		}		
		
		public override bool OnBack()
		{
			base.OnBack();
			
			TSingleton<ContentsManager>.instance._tmpLobbyUI.ChangeMode(EGameMode.lobby);			
			return false;
		}
	}
}
