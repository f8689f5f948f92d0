/*
 * Switches the partner screen among the inventory, enchant and shop panels. ChangeUI casts the
 * index to EModuleUIType and closes the other two panels before opening the chosen one. It then
 * tells the slot manager which mode to show.
 */
using UnityEngine;
using UnityEngine.UI;


namespace TELRATO
{
	public class PartnerUI : FrontEndUIBase
	{
        public PartnerCardInventory _pCardInventory = null;
		public PartnerCardEnchant _pCardEnchant = null;
		public PartnerCardShop _pCardShop = null;

        public PartnerSlotMgr _pSlotMgr = null;

		public override void Initialize()
		{
			base.Initialize();

			var firstToggle = _pSlotMgr.FirstToggleButton();
			if(firstToggle)
			{
				firstToggle.isOn = true;
				// Setting isOn to a value the toggle already has raises no change event, so the
				// event is invoked by hand to open the first panel.
				firstToggle.onValueChanged.Invoke(true);
			}
		}

		public void ChangeUI(int index)
		{
			EModuleUIType type = (EModuleUIType) index;

			switch (type)
			{
				case EModuleUIType.Inventory:
					{
						_pCardShop.OnClose();
						_pCardEnchant.OnClose();
						_pCardInventory.OnOpen();

					}
					break;
				case EModuleUIType.Enchant:
					{
						_pCardShop.OnClose();
						_pCardInventory.OnClose();
						_pCardEnchant.OnOpen();
					}
					break;
				case EModuleUIType.Shop:
					{
						_pCardEnchant.OnClose();
						_pCardInventory.OnClose();
						_pCardShop.OnOpen();
					}
					break;
			}

			_pSlotMgr.OnOpen(type);
        }
	}
}
