/*
 * Navigation bar whose four buttons each raise _onNaviBtn with a fixed game mode, while pointer
 * enter and exit handlers show or hide a localized tooltip at a given transform. ShowHighlight
 * switches a looping highlight animation on the campaign button on or off, and ignores calls that
 * would not change its state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class Panel_NavigationMenu : TELRATO.UI.Panel
    {
        [Serializable]
        public class Inspactor
        {
            [Header("[Button]")]
            public Button _home;
            public Button _hangar;
            public Button _tree;
            public Button _start;

            public UIAlphaCurve _campaignHighlight;

        }
        [SerializeField]
        private Inspactor _inspactor = new Inspactor();

        #region Action
        /// <summary>
        /// The button handlers call this directly, so it must be assigned before any navigation
        /// button is clicked.
        /// </summary>
        public Action<EGameMode> _onNaviBtn = null;
        #endregion

        #region LifeCycle
        public override void Awake()
        {
            base.Awake();

            // Navigation listeners are added before the click sound here, so on each click the
            // mode action runs before the sound.
            _inspactor._home.onClick.AddListener(OnHomeBtn);
            _inspactor._hangar.onClick.AddListener(OnHangarBtn);
            _inspactor._tree.onClick.AddListener(OnTreeBtn);
            _inspactor._start.onClick.AddListener(OnStartBtn);

            _inspactor._home.onClick.AddListener(OnClickSound);
            _inspactor._hangar.onClick.AddListener(OnClickSound);
            _inspactor._tree.onClick.AddListener(OnClickSound);
            _inspactor._start.onClick.AddListener(OnClickSound);
        }
        #endregion

        #region Button
        private void OnHomeBtn()
        {
            // Home maps to lobby, hangar to hangarMode, tree to gunshipTree and start to
            // campaignEpisode.
            _onNaviBtn(EGameMode.lobby);
        }
        private void OnHangarBtn()
        {
            _onNaviBtn(EGameMode.hangarMode);
        }
        private void OnTreeBtn()
        {
            _onNaviBtn(EGameMode.gunshipTree);
        }
        private void OnStartBtn()
        {
            _onNaviBtn(EGameMode.campaignEpisode);
        }
        #endregion

        #region Button pointer event
        /// <summary>
        /// The passed transform is the anchor the tooltip is shown at, so one tooltip serves every
        /// button.
        /// </summary>
        public void OnPointerEnterForHome(Transform tf)
        {
            ContentsManager.instance._tooltipUI.ShowText(TableManager.instance.language.GetLanguage(EStrIndex.Lobby_Lobby), tf);
        }
        public void OnPointerEnterForHangar(Transform tf)
        {
            ContentsManager.instance._tooltipUI.ShowText(TableManager.instance.language.GetLanguage(EStrIndex.Lobby_Hangar), tf);
        }
        public void OnPointerEnterForGunshipTree(Transform tf)
        {
            ContentsManager.instance._tooltipUI.ShowText(TableManager.instance.language.GetLanguage(EStrIndex.Lobby_GunshipTree), tf);
        }
        public void OnPointerEnterForEpisode(Transform tf)
        {
            ContentsManager.instance._tooltipUI.ShowText(TableManager.instance.language.GetLanguage(EStrIndex.Lobby_Campaign), tf);
        }
        /// <summary>
        /// Hides the shared tooltip no matter which button showed it.
        /// </summary>
        public void OnPointerExit()
        {
            ContentsManager.instance._tooltipUI.Hide();
        }
        #endregion

        public void ShowHighlight(bool isShow)
        {
            // Returns when the highlight object is already in the requested state, so PlayLoop
            // isn't restarted by repeated ShowHighlight(true) calls.
            if (_inspactor._campaignHighlight.gameObject.activeSelf == isShow)
                return;

            if (isShow)
            {
                _inspactor._campaignHighlight.gameObject.SetActive(true);
                _inspactor._campaignHighlight.PlayLoop();
            }
            else
            {
                _inspactor._campaignHighlight.gameObject.SetActive(false);
                _inspactor._campaignHighlight.Stop();
            }
        }
    }
}
