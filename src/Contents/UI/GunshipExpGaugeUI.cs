/*
 * Shows the experience progress toward the next upgrade for the gunship stored as
 * curSelectGunship. SetGunshipData finds the unit in the inventory, takes its level data from the
 * unit's level group list at its current level, and the upgrade data that level points to. It
 * passes the upgrade type and price to the hangar material slot and fills the gauge from the
 * previous to the current experience. The panel hides itself once experience reaches the
 * requirement.
 */
using UnityEngine;

namespace TELRATO.Contents.UI
{
	public class GunshipExpGaugeUI : TELRATO.UI.Base<Panel_GunshipExpGauge>
	{
		UnitElem _unitElem;
		PlayerUnitLevelData _levelData;
		PlayerUnitData _playerUnitData;
		PlayerUnitUpgradeData _upgradeData;
		public GunshipExpGaugeUI()
		{
			panelName = "ui_Panel_GunshipExpGauge";
			panelVRName = "ui_Panel_GunshipExpGauge_CURVED";
		}

		public override void OnLoadPanel()
		{
			base.OnLoadPanel();
		}
		
		public override void Show()
		{
			base.Show();
						
			if(_panel == null)
			{
				return;
			}
			
			SetGunshipData();
		}
		
		public override void Hide ()
		{
			base.Hide ();
			
			_panel.StopSound();
		}

		/// <summary>
		/// prevExp is where the gauge fill starts; it defaults to 0.
		/// </summary>
		public void SetGunshipData(int prevExp=0)
		{
			if(_panel == null)		
			{
				return;
			}
			
			// 화면에 표시될 유닛			
			_unitElem = new UnitElem();
			Singleton<InventoryManager>.instance.FindItem<UnitElem>(Singleton<UserData>.instance.curSelectGunship, EItemType.Unit, ref _unitElem);
			if(_unitElem == null)return;
			_playerUnitData = Singleton<TableManager>.instance.playerUnitTable.GetData(Singleton<UserData>.instance.curSelectGunship);
			
			_levelData = Singleton<TableManager>.instance.unitLevelTable.GetLevelData(_playerUnitData.PlayerUnitLevelGroupIndexs[_unitElem.MyUnitLevel]);
			_upgradeData = Singleton<TableManager>.instance.unitUpgradeTable.Find(_levelData.PlayerUnitUpgradeIndex);
			
			// An upgrade index of 0 zeroes and hides the gauge; if Find then returns null the
			// method stops at the check below.
			if(_levelData.PlayerUnitUpgradeIndex == 0)
			{
				_panel.SetExpGauge(_levelData.RequiredExpValue, 0,0);
				_panel.SetAddExp(0);
				_panel.ShowGauge(false);				
			}
			else
			{
				_panel.ShowGauge(true);				
			}
			
			EItemType type;
			int price = 0;
			
			if(_upgradeData == null)
			{
				return;
			}
			
			type = (EItemType)_upgradeData.PriceKind;
			price = _upgradeData.PriceValue;
			
			TSingleton<ContentsManager>.instance._hangarGunshipMaterialSlot.SetLevelUpText( _upgradeData.UpgradeType );
			TSingleton<ContentsManager>.instance._hangarGunshipMaterialSlot.SetPrice(type, price);
			
			// Experience above the requirement is clamped on _unitElem, for example 120 against
			// 100 becomes 100, which then takes the hide path below.
			if(_levelData.RequiredExpValue < _unitElem.PlayerUnitExpValue)
			{
				_unitElem.PlayerUnitExpValue = _levelData.RequiredExpValue;
			}
			
			if(_unitElem.PlayerUnitExpValue == _levelData.RequiredExpValue)
			{
				Hide();
				return;
			}

			// Calls base.Show directly rather than this class's Show, so SetGunshipData is not
			// entered again.
			base.Show();
			
			_panel.SetExpGauge(_levelData.RequiredExpValue, prevExp, _unitElem.PlayerUnitExpValue);
			_panel.SetAddExp(0);			
		}
		
		public override void OnLast()
		{
			base.OnLast();						
			TSingleton<CommandManager>.instance.UIInput(false, true, false);
		}
		
		public override bool OnBack()
		{
			base.OnBack();
			
			TSingleton<ContentsManager>.instance._tmpLobbyUI.ChangeMode(EGameMode.hangarMode);
			return false;
		}
		
		/// <summary>
		/// Only changes the displayed added experience; the unit's stored experience is left as is.
		/// </summary>
		public void AddExp(int addExp)
		{
			_panel.SetAddExp(addExp);
		}
	}
}
