/*
 * Buy panel for one gunship. When the IAP manager reports no product, only the all-package button
 * is shown. Otherwise the price and currency icon are shown along with the buy button, the owned
 * marker or the cannot-buy marker, according to EHaveState. Clicks are forwarded to _onBuyBtn and
 * _onBuyAllPackage, which are invoked without a null check and so must be assigned before the
 * buttons are used.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TELRATO.UI;

namespace TELRATO
{
    public class Panel_GunshipBuy : Panel
    {
        [Serializable]
        public class Inspactor
        {
            public Button _buyButton;
            public GameObject _have;
            public GameObject _canNotBuy;
            public Image _dollarImage;
            public Image _goldImage;
            public NumberText _priceText;
            public Button _buyAllPackageButton;
        }
        [SerializeField] Inspactor _inspactor = new Inspactor();

        public System.Action _onBuyBtn;
        public System.Action _onBuyAllPackage;
	    
        public override void Awake()
        {
            base.Awake();
            // The forwarding listener is added before the sound listener, so the owner's callback
            // runs before the click sound plays. The package button gets no click sound.
            _inspactor._buyButton.onClick.AddListener(OnBuyBtn);
            _inspactor._buyButton.onClick.AddListener(OnClickSound);
            _inspactor._buyAllPackageButton.onClick.AddListener(OnBuyAllPackage);
        }

        private void OnBuyBtn()
        {
            _onBuyBtn();
        }

        private void OnBuyAllPackage()
        {
            _onBuyAllPackage();
        }

        public void SetButton(EHaveState state)
        {
            // Without a product, the buy, owned and cannot-buy objects and the price are all
            // hidden whatever state is passed.
            if(Singleton<IAPManager>.instance.HasProduct() == false)
            {
                _inspactor._buyAllPackageButton.gameObject.SetActive(true);
                _inspactor._buyButton.gameObject.SetActive(false);
                _inspactor._have.SetActive(false);
                _inspactor._canNotBuy.SetActive(false);
                _inspactor._priceText.gameObject.SetActive(false);
                _inspactor._dollarImage.gameObject.SetActive(false);
            }
            else
            {
                _inspactor._buyAllPackageButton.gameObject.SetActive(false);
                // The dollar image object is activated whatever the currency is; SetPrice then
                // turns its Image component on or off, so SetButton and SetPrice together decide
                // what is drawn.
                _inspactor._priceText.gameObject.SetActive(true);
                _inspactor._dollarImage.gameObject.SetActive(true);
                // An EHaveState value outside these three cases leaves the buy button and both
                // markers as they were.
                switch (state)
                {
                    case EHaveState.BuyAble:
                        _inspactor._buyButton.gameObject.SetActive(true);
                        _inspactor._have.SetActive(false);
                        _inspactor._canNotBuy.SetActive(false);
                        break;
                    case EHaveState.CannotBuy:
                        _inspactor._buyButton.gameObject.SetActive(false);
                        _inspactor._canNotBuy.SetActive(true);
                        _inspactor._have.SetActive(false);
                        break;
                    case EHaveState.Have:
                        _inspactor._buyButton.gameObject.SetActive(false);
                        _inspactor._have.SetActive(true);
                        _inspactor._canNotBuy.SetActive(false);
                        break;
                }
            }

            
        }

        public void SetPrice(EItemType type, int value)
        {
            // Only Gold shows the gold icon; every other item type shows the dollar icon.
            if (type == EItemType.Gold)
            {
                _inspactor._dollarImage.enabled = false;
                _inspactor._goldImage.enabled = true;
            }
            else
            {
                _inspactor._dollarImage.enabled = true;
                _inspactor._goldImage.enabled = false;
            }

            // NumberText formats the value, so callers pass the raw price.
            _inspactor._priceText.Number(value);
        }

        /// <summary>
        /// Hides only the package button and leaves the other objects as they are; a later
        /// SetButton call can show it again.
        /// </summary>
        public void HidePackageButton()
        {
            _inspactor._buyAllPackageButton.gameObject.SetActive(false);
        }
    }
}
