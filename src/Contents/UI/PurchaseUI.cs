/*
 * Purchase popup for a single in-app product. On show it hides the Default and Top layers and
 * fills in the price from the store manager. Buying starts the purchase and turns off only the
 * panel's purchase section, so the popup stays open. Cancelling or backing out clears the store UI
 * flag and hides the popup, which restores the layers.
 */
using UnityEngine;

namespace TELRATO.Contents.UI
{
    public class PurchaseUI : TELRATO.UI.Base<Panel_Purchase>
    {
        public PurchaseUI()
        {
            base.panelName = "ui_Panel_Purchase";
            base.panelVRName = "ui_Panel_Purchase_CURVED";
            base.layerName = "popup";
        }

		public override void OnLoadPanel ()
		{

			// Plain assignment replaces whatever the panel held, so each load leaves exactly one
			// handler per button.
			base._panel._buyBtn = OnBuyAllPackage;
			base._panel._cancelBtn = OnCancel;
			base._panel._actionHide = OnTemp;
		}
        public override void Show()
        {
            base.Show();

            UIManager.instance.SetVisibleLayer(false, _canvasType, "Default");

            UIManager.instance.SetVisibleLayer(false, _canvasType, "Top");

            base._panel.GoLastSibling();

            base._panel.SetPriceText(IAPManager.instance.GetProduct_2_Price());

        }
        public override void Hide()
        {
            base.Hide();

            UIManager.instance.SetVisibleLayer(true, _canvasType, "Default");

            UIManager.instance.SetVisibleLayer(true, _canvasType, "Top");            
        }

        public void SetActivePurchaseUI(bool active)
        {
            base._panel.SetActivePurchaseUI(active);
        }
        public void SetActiveNoticeUI(bool active)
        {
            base._panel.SetActiveNoticeUI(active);
        }

        void OnTemp()
        {
            Hide();
        }

		public override void OnLast ()
		{
			CommandManager.instance.UIInput(false, true);
		}
		public override bool OnBack ()
		{
			OnCancel();

			return false;
		}
		void OnBuyAllPackage()
		{
			IAPManager.instance.BuyProduct_2();
			
			// The popup stays shown after this. Only the purchase section is turned off, and the
			// notice section is toggled separately through SetActiveNoticeUI.
			SetActivePurchaseUI(false);
		}

		void OnCancel()		
		{
			IAPManager.instance.CheckIApUI(false);
			
			Hide();
		}
    }
}
