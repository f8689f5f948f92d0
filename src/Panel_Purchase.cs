/*
 * Purchase dialog with a buy/cancel group and a separate notice group that can be shown on their
 * own. Buy and cancel play the click sound and then raise _buyBtn or _cancelBtn. Showing the
 * notice starts its alpha curve with _actionHide as the callback, so the owner decides what
 * happens when the notice's effect ends.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class Panel_Purchase : TELRATO.UI.Panel
    {
        [Serializable]
        public class Inspector
        {
            public GameObject _purchaseGroup;

            public Text _title;
            public Text _desc;
            public Text _price;
            public Button _buyBtn;
            public Button _cancelBtn;

            public GameObject _noticeGroup;
            public UIAlphaCurve _alphaCurve;
            public Text _noticeDesc;
        }
        [SerializeField]
        private Inspector _inspector = new Inspector();
        


        #region Action
        public Action _buyBtn = null;
        public Action _cancelBtn = null;
        public Action _actionHide = null;
        #endregion

        #region LifeCycle
        public override void Awake()
        {
            base.Awake();
            _inspector._buyBtn.onClick.AddListener(OnClickSound);
            _inspector._cancelBtn.onClick.AddListener(OnClickSound);
            _inspector._buyBtn.onClick.AddListener(OnBuyAllPackage);
            _inspector._cancelBtn.onClick.AddListener(OnCancel);


        }
        #endregion Button
        private void OnBuyAllPackage()
        {
            _buyBtn();        
        }
        /// <summary>
        /// Public, so the owner can run the cancel path from code; that path skips the click sound.
        /// </summary>
        public void OnCancel()
        {
            _cancelBtn();
        }

        public void SetActivePurchaseUI(bool active)
        {
            _inspector._purchaseGroup.SetActive(active);
        }

        public void SetActiveNoticeUI(bool active)
        {
            _inspector._noticeGroup.SetActive(active);

            // Hiding the notice only deactivates its group and leaves the curve untouched.
            if (active)
            {
                _inspector._alphaCurve.Play(0, _actionHide);
            }
        }

        public void SetPriceText(string price)
        {
            _inspector._price.text = price;
        }
    }
}
