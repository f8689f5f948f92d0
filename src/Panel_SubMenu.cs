/*
 * A lobby sub menu panel whose shop and option buttons forward clicks to the public actions
 * _onShopBtn and _onOptionBtn. Its pointer handlers show or hide a tooltip holding a language
 * string.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class Panel_SubMenu : UI.Panel
    {

        [Serializable]
        public class Inspactor
        {
            [Header("[Button]")]
            public Button _shopBtn = null;
            public Button _optionBtn = null;
        }

        [SerializeField]
        private Inspactor _inspactor = new Inspactor();

        public Action _onShopBtn = null;
        public Action _onOptionBtn = null;

        private bool _animationVisible = false;

        public override void Awake()
        {
            base.Awake();
            _inspactor._shopBtn.onClick.AddListener(OnShopBtn);
            _inspactor._optionBtn.onClick.AddListener(OnOptionBtn);

            // Only the shop button plays the click sound.
            _inspactor._shopBtn.onClick.AddListener(OnClickSound);
        }

        /// <summary> 유저정보의 "상점" 버튼을 누를 경우 </summary>
        private void OnShopBtn()
        {
            // Invoked without a null check, so _onShopBtn must be set before the button is
            // pressed; the option button depends on _onOptionBtn in the same way.
            _onShopBtn();
        }

        /// <summary> 유저정보의 "옵션" 버튼을 누를 경우 </summary>
        private void OnOptionBtn()
        {
            _onOptionBtn();
        }

        public void OnPointEnterForShop(Transform tf)
        {
            // The tooltip text comes from the language table and is placed relative to the given
            // Transform.
            TSingleton<ContentsManager>.instance._tooltipUI.ShowText(Singleton<TableManager>.instance.language.GetLanguage((int)EStrIndex.Lobby_Shop), tf);
        }
        public void OnPointEnterForOption(Transform tf)
        {
            TSingleton<ContentsManager>.instance._tooltipUI.ShowText(Singleton<TableManager>.instance.language.GetLanguage((int)EStrIndex.Lobby_Option), tf);
        }
        public void OnPointerExit()
        {
            TSingleton<ContentsManager>.instance._tooltipUI.Hide();
        }

    }
}
