/*
 * Shows the chosen card pack's description and price and runs its purchase. OnSetData binds a pack
 * slot and enables the buy button. OnBuyCardPack checks the dollar balance and opens a
 * confirmation popup. CallBackBuyCardPack runs from that popup: it charges the price, draws one
 * module from the pack and sends a save request. Start and OnOpen leave the button disabled until
 * a slot is bound.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class PartnerCardShop : MonoBehaviour 
    {
        private PartnerPackSlot _pCurrentSlot = null;

        /// <summary>
        /// Shop row of the bound slot; OnBuyCardPack returns early while it is null.
        /// </summary>
        private ModuleShopElem  _pPackData = null;
        public  PartnerPackSlot PackSlot { get { return _pCurrentSlot; } }

		public Text _TextTip = null;
		public Text _TextCost = null;
		public Button _btnBuy = null;
        public Text _txtBuy = null;

        public void Start()
        {
            // The buy button stays unusable until OnSetData supplies a pack.
            _btnBuy.enabled = false;
            _btnBuy.image.sprite = _btnBuy.spriteState.disabledSprite;
        }

        public void OnSetData(PartnerPackSlot slot)
        {
            _pCurrentSlot = slot;
            _pPackData = slot.PackData;

            _TextTip.text = Singleton<TableManager>.instance.language.GetLanguage(_pPackData.DescriptionStringIndex);
            // Groups thousands and keeps at least one digit, so 12500 shows as 12,500 and 0 shows
            // as 0.
            _TextCost.text = string.Format("{0:##,##0}", _pPackData.PriceValue);

            _btnBuy.image.sprite = _btnBuy.spriteState.highlightedSprite;
            _btnBuy.enabled = true;

            _txtBuy.color = new Color32(245, 164, 9, 255);
            _btnBuy.image.sprite = _btnBuy.spriteState.highlightedSprite;
        }

        public void OnBuyCardPack()
        {

            if (_pPackData == null) 
                return;


			// Only the dollar balance is compared with the price before the confirmation popup
			// opens.
			if (Singleton<InventoryManager>.instance.GetDollar () < _pPackData.PriceValue) {
				Singleton < PopupUI>.instance.messagePopup.ShowPopup (EMessagePopupType.OK, EStrIndex.Module_Shop_Not_Enough_Moeny, null, null);
				return;
			}

			Singleton < PopupUI>.instance.messagePopup.ShowPopup (EMessagePopupType.OKCancel, EStrIndex.Module_Shop_Buy_Question, CallBackBuyCardPack, null);

        }

        /// <summary>
        /// Returns without charging anything unless ret is true.
        /// </summary>
        public void CallBackBuyCardPack(bool ret, object value)
        {
            if (!ret) return;

            if(Singleton<UserData>.instance.Online)
            {
                Singleton<InventoryManager>.instance.RemoveMoney((EItemType)_pPackData.PriceKind, _pPackData.PriceValue);
                ModulePackElem pack = Singleton<TableManager>.instance.modulePackTable.FindIndex(_pPackData.ModulePackIndex);
                // The pack's draw values are rising thresholds per 10000, read as the award draw reads its own.
                int i = 0, roll = Random.Range(1, 10000);
                while (roll > pack.PackDrawValues[i]) i++;
                // i stops at the first threshold not below the roll. With thresholds 5000, 9000,
                // 10000, a roll of 7000 stops at i = 1 and buys the second module index.
                ModuleProcessor.BuyModule(Singleton<TableManager>.instance.moduleTable.FindIndex(pack.ModuleIndexs[i]));
                // After the purchase, a save request is sent.
                var buyReq = new SaveRequest();
                TSingleton<GameMsgHandler>.instance.OnSend(buyReq);
            }
            else
            {
                Singleton < PopupUI>.instance.messagePopup.ShowPopup (EMessagePopupType.OK, "Failed OffLine Status", null, null);
            }
        }

        public void OnOpen()
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);

            // Reopening disables the buy button again and greys its text, so it stays off until
            // OnSetData runs for a slot.
            _btnBuy.enabled = false;
            _btnBuy.image.sprite = _btnBuy.spriteState.disabledSprite;

            _txtBuy.color = new Color32(130, 130, 130, 255);
            _btnBuy.image.sprite = _btnBuy.spriteState.disabledSprite;
        }
        public void OnClose()
        {
            this.gameObject.SetActive(false);
        }
    }
}
