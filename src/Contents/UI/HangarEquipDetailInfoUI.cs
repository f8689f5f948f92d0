/*
 * Keeps state for two weapon detail slots, 0 and 1, in _itemData and pushes it to the panel,
 * clearing each slot before drawing. Updates are stored even when the panel is not loaded and
 * applied on the next Show. Slot 1 is blanked when it would show the same weapon index as slot 0.
 */
using UnityEngine;

namespace TELRATO.Contents.UI
{
	public class HangarEquipDetailInfoUI : TELRATO.UI.Base<Panel_HangarEquipDetailInfo>
	{
		public class ItemData
		{
			public int weaponIndex;
			public long itemSN;
			public bool isShow;
			public ItemData()
			{
				weaponIndex = 0;
				isShow = false;
			}
		}
		
		/// <summary>
		/// Entries start null and are created on first update, so baseIndex must be 0 or 1.
		/// </summary>
		ItemData[] _itemData = new ItemData[2];
		public HangarEquipDetailInfoUI()
		{
			panelName = "ui_Panel_HangarEquipDetailInfo";
			panelVRName = "ui_Panel_HangarEquipDetailInfo_CURVED";
		}		

		public override void Show()
		{
			base.Show();						
			if(_panel == null)
			{
				return;
			}		

			UpdateDataWeapon();
			_panel.GoFirstSibling();
			
		}

		public void UpdateDataWeapon()
		{
			for(int i=0; i<_itemData.Length; ++i)
			{

				// Each slot is cleared first, so a null entry stays hidden.
				_panel.SetWeaponData(false, i, 0, 0);
				
				if(_itemData[i] != null)
				{					
					_panel.SetWeaponData(_itemData[i].isShow, i,_itemData[i].weaponIndex, _itemData[i].itemSN);					
				}
			}
		}
		
		public void UpdateDetailWeapon(bool isShow, int baseIndex, WeaponElem weaponIndex)
		{
			if(_itemData[baseIndex] == null)
			{
				_itemData[baseIndex] = new ItemData();
			}			
			
			// A null weapon changes only visibility and keeps the stored weapon.
			if(weaponIndex == null)
			{
				_itemData[baseIndex].isShow = isShow;
				if(_panel != null)
				{
					UpdateDataWeapon();
				}
				return;
			}
			
			// Slot 1 matching slot 0's weapon is blanked on the panel and its stored data is left
			// unchanged.
			if(baseIndex == 1 && _itemData[0] != null && _itemData[0].weaponIndex == weaponIndex.ItemIndex)
			{
				_panel.SetWeaponData(false,1, 0, 0);
				return;				
			}
			
			_itemData[baseIndex].isShow = isShow;
			_itemData[baseIndex].weaponIndex = weaponIndex.ItemIndex;
			_itemData[baseIndex].itemSN = weaponIndex.ItemSN;
			
			if(_panel == null)		
			{
				return;
			}
						
			_panel.SetWeaponData(isShow, baseIndex, weaponIndex.ItemIndex, weaponIndex.ItemSN);
		}
		
		/// <summary>
		/// Blanks slot 1 on the panel when both stored entries hold the same weapon index, without
		/// changing stored data.
		/// </summary>
		public void UpdateEquipButtonState()
		{
			if(_itemData[0] != null && _itemData[1] != null &&
				_itemData[0].weaponIndex == _itemData[1].weaponIndex)
			{
				_panel.SetWeaponData(false,1, 0, 0);
				return;	
			}
		}
	}
}
