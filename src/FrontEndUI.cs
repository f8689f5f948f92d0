/*
 * Coordinates the front-end screens. Start registers one layer per EGameMode found in the scene,
 * deactivates every layer except the current mode's, and initializes that one. ChangeMode arms a
 * transition from the current layer to the target, sets the gunship preview's rendering and
 * tracing, and updates button navigation. Update then runs the transition in two phases: the old
 * layer fades out and is closed, and the new one is activated, initialized and faded in. The
 * current mode is read from ContentsManager's _tmpLobbyUI, and OnBack moves up a level by calling
 * back through it. The class also holds the sprite sets other UI pieces index.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TELRATO;

namespace TELRATO
{


    public class FrontEndUI : MonoBehaviour
    {
        /// <summary>
        /// Set in Start, found lazily by the instance getter if needed, and cleared in OnDestroy.
        /// </summary>
        private static FrontEndUI _Instance;

        public FrontEndUI() { }
        public float limitTime = 1;

        public AnimationCurve panelSlidCurve;
        /// <summary>
        /// Sampled at the elapsed fade time each frame to give the value passed to the layers'
        /// UpdateEffect.
        /// </summary>
        public AnimationCurve panelOpaCurve;

        /// <summary>
        /// Duration in seconds of each half of the transition; fade-out ends once the elapsed time
        /// reaches it.
        /// </summary>
        public float backFadeTime = 1;
        public AnimationCurve backOpaCurve;
        /// <summary>
        /// Counts up during fade-out and back down during fade-in, so fade-in replays the curve in
        /// reverse. It returns to 0 when the transition ends.
        /// </summary>
        private float _fCurFadeRateTime = 0;

        public Image backImg;
        public Sprite[] backSprites;

        /// <summary>
        /// One entry per registered mode. A value is null when FindObjectOfType found no such
        /// layer, which Start and OnDestroy check for.
        /// </summary>
        private Dictionary<EGameMode, FrontEndUIBase> _dicLayers = new Dictionary<EGameMode, FrontEndUIBase>();

        /// <summary>
        /// The outgoing and incoming layers of the transition in progress, set by SetFadeInOutTemp
        /// and used every frame by UpdateFadeInOut.
        /// </summary>
        private FrontEndUIBase _OutLayer;
        private FrontEndUIBase _InLayer;

        //UI 카테고리별로 스프라이트 정리 셋, 유니티 프로퍼티에서 셋팅한다.
        public Sprite[]                     _imageMainMenu;
        public Sprite[]                     _imageSubMenu;
        public Sprite[]                     _imageLevel;
        public Sprite[]                     _imageSpWeapon;
        public Sprite[]                     _imageWeaponS;
        public Sprite[]                     _imageClass;
        public Sprite[]                     _imageGunshipIcon;
        public Sprite[]                     _imageLevelS;
        public Sprite[]                     _imagePartnerGrade;
        public Sprite                       _imageUpgradeMark;
        public Sprite                       _imageMissionDiff;
        public Sprite[]                     _imagePartnerCardIcon;
        public Sprite[]                     _imageGoldAndDollar;

        public NewSelectGunshipUI           _selectGunshipUI;

        /// <summary>
        /// Stays none until the first transition and becomes stop after each one finishes. OnBack
        /// acts only in these two steps.
        /// </summary>
        private EChangeEffStep _eChangeStep = EChangeEffStep.none;
        void Start()
        {
            _Instance = this;

            Singleton<QuestManager>.instance.OnQuest();

            _dicLayers.Add(EGameMode.lobby, FindObjectOfType<LobbyUI>());
            _dicLayers.Add(EGameMode.pvp, FindObjectOfType<PvPMatchUI>());
            _dicLayers.Add(EGameMode.pvpSelect, FindObjectOfType<PvPSelectUnitUI>());
            _dicLayers.Add(EGameMode.shop, FindObjectOfType<ShopUI>());
            _dicLayers.Add(EGameMode.selectGunship, FindObjectOfType<SelectGunshipUI>());
            _dicLayers.Add(EGameMode.module, FindObjectOfType<PartnerUI>());
            _dicLayers.Add(EGameMode.gunshipTree, FindObjectOfType<GunshipTreeUI_old>());
            _dicLayers.Add(EGameMode.gunshipBuy, FindObjectOfType<GunshipBuyUI_old>());
            _dicLayers.Add(EGameMode.hangarMode, FindObjectOfType<NewHangarUI>());
            

            // The screen opens directly on the current mode with no fade: its layer is initialized
            // and every other non-null layer is deactivated.
            Dictionary<EGameMode, FrontEndUIBase>.Enumerator iter = _dicLayers.GetEnumerator();

            while (iter.MoveNext())
            {
                if (TSingleton<ContentsManager>.instance._tmpLobbyUI._mode != iter.Current.Key)
                {
                    if (iter.Current.Value != null)
                    {
                        iter.Current.Value.SetActive(false);
                    }
                }
                else
                {
                    if (iter.Current.Value != null)
                    {
                        iter.Current.Value.Initialize();
                    }
                }
            }

            _selectGunshipUI = FindObjectOfType<NewSelectGunshipUI>();
        }

        /// <summary>
        /// Returns null for modes with no entry, for example profile, which OnBack handles but
        /// Start never registers.
        /// </summary>
        public FrontEndUIBase FindUI(EGameMode mode)
        {
            if(_dicLayers.ContainsKey(mode))
            {
                return _dicLayers[mode];
            }

            return null;
        }

        void Update()
        {
            UpdateSlidPanel();
        }

        public void ChangeMode(EGameMode mode)                  // 변경 할 UI
        {
            FrontEndUIBase prev = null;
            // prev stays null when the current mode has no registered layer. The target mode must
            // be registered, because the indexer below throws for an unknown key.
            if (_dicLayers.ContainsKey(TSingleton<ContentsManager>.instance._tmpLobbyUI._mode))
            {
                prev = _dicLayers[TSingleton<ContentsManager>.instance._tmpLobbyUI._mode];
            }
            FrontEndUIBase activeScreen = _dicLayers[mode];

            // Only arms the transition; the fade itself plays out over the following Update calls.
            SetFadeInOutTemp(prev, activeScreen);
            // Modes not listed here, such as pvp or shop, leave the preview's rendering setting as
            // it was.
            if (mode == EGameMode.hangarMode)
            {
                _selectGunshipUI.OnRenderingOnly(true);
            }
            else if (mode == EGameMode.gunshipTree)
            {
                _selectGunshipUI.OnRenderingOnly(true);
            }
            else if (mode == EGameMode.lobby)
            {
                _selectGunshipUI.OnRenderingOnly(false);
            }
            else if (mode == EGameMode.module)
            {
                _selectGunshipUI.OnRenderingOnly(true);
            }

            // Tracing is off for module and gunshipTree and on for gunshipBuy, hangarMode and
            // lobby; any other mode keeps the previous setting.
            if (mode == EGameMode.module || mode == EGameMode.gunshipTree)
            {
                _selectGunshipUI.OnTrace(false);
            }
            else if (mode == EGameMode.gunshipBuy || mode == EGameMode.hangarMode || mode == EGameMode.lobby)
            {
                _selectGunshipUI.OnTrace(true);
            }

            if (mode == EGameMode.hangarMode)
            {
                _selectGunshipUI.ResetOffset();
            }

            ButtonNavigation.instance.ChangeButtonNavigation(mode);
        }

        /// <summary>
        /// Moves one level up: pvpSelect goes to pvp, gunshipBuy goes to gunshipTree, and pvp,
        /// profile, hangarMode, shop, module and gunshipTree go to lobby. Lobby and other modes do
        /// nothing. Presses during a transition are ignored.
        /// </summary>
        public void OnBack()
        {
            // A finished fade leaves the step at stop.
            if (_eChangeStep != EChangeEffStep.none && _eChangeStep != EChangeEffStep.stop) { return; }

            switch (TSingleton<ContentsManager>.instance._tmpLobbyUI._mode)
            {
                case EGameMode.pvp:
                case EGameMode.profile:
                case EGameMode.hangarMode:
                    TSingleton<ContentsManager>.instance._tmpLobbyUI.ChangeMode(EGameMode.lobby);
                    break;
                case EGameMode.pvpSelect:
                    TSingleton<ContentsManager>.instance._tmpLobbyUI.ChangeMode(EGameMode.pvp);
                    break;
                case EGameMode.shop:
                case EGameMode.module:
                    TSingleton<ContentsManager>.instance._tmpLobbyUI.ChangeMode(EGameMode.lobby);
                    break;
                case EGameMode.gunshipTree:
                    TSingleton<ContentsManager>.instance._tmpLobbyUI.ChangeMode(EGameMode.lobby);
                    break;
                case EGameMode.gunshipBuy:
                    TSingleton<ContentsManager>.instance._tmpLobbyUI.ChangeMode(EGameMode.gunshipTree);
                    break;
            }
        }

        /// <summary>
        /// Both layers must be non-null, because UpdateFadeInOut calls into them on every frame of
        /// the transition.
        /// </summary>
        public void SetFadeInOutTemp(FrontEndUIBase fadeOutLayer, FrontEndUIBase fadeInLayer)
        {
            _eChangeStep = EChangeEffStep.bgFadeOut;
            _OutLayer = fadeOutLayer;
            _InLayer = fadeInLayer;
        }

        /// <summary>
        /// Only sets the step, with no layers stored. Any slide step counts as a transition in
        /// progress, so OnBack ignores presses while it is set.
        /// </summary>
        public void SetSlidLayer(FrontEndUIBase slidOutLayer, FrontEndUIBase slidInLayer)
        {
            _eChangeStep = EChangeEffStep.slideOutEff;

            if (null == slidOutLayer)
            {
                _eChangeStep = EChangeEffStep.slideInEff;
            }
        }

        /// <summary>
        /// Only the two fade steps advance here; every other step leaves the frame idle.
        /// </summary>
        public void UpdateSlidPanel()
        {
            switch (_eChangeStep)
            {
                case EChangeEffStep.bgFadeOut:
                case EChangeEffStep.bgFadeIn:
                    UpdateFadeInOut();
                    break;
            }
        }

        /// <summary>
        /// With backFadeTime 1 and a frame time of 0.016, fade-out runs about 63 frames until the
        /// time reaches 1, the layers swap, and fade-in counts back down to 0 over about another 63
        /// frames.
        /// </summary>
        private void UpdateFadeInOut()
        {
            // Evaluated before the time changes, so each frame uses the previous frame's elapsed
            // time.
            float curEvaluateCurve = panelOpaCurve.Evaluate(_fCurFadeRateTime);

            switch (_eChangeStep)
            {
                case EChangeEffStep.bgFadeOut:
                    {
                        _fCurFadeRateTime += Time.deltaTime;

                        _OutLayer.UpdateEffect(curEvaluateCurve);

                        // Swap point: the outgoing layer is hidden, has its alpha reset and is
                        // closed before the incoming layer is shown.
                        if (_fCurFadeRateTime >= backFadeTime)
                        {
                            _eChangeStep = EChangeEffStep.bgFadeIn;

                            if (_OutLayer.isActiveAndEnabled)
                            {
                                _OutLayer.SetActive(false);
                            }
                            _OutLayer.ResetAlpha();
                            _OutLayer.Close();

                            // TopUI switches to whatever mode is current at the moment of the
                            // swap, not at the moment ChangeMode was called.
                            TopUI.instance.ChangeMode(TSingleton<ContentsManager>.instance._tmpLobbyUI._mode);

                            if (!_InLayer.isActiveAndEnabled)
                            {
                                _InLayer.SetActive(true);
                            }

                            // Runs on every transition into a layer, after the layer is active.
                            _InLayer.Initialize();

                            // The incoming layer starts at the same curve value the outgoing layer
                            // ended on.
                            _InLayer.UpdateEffect(curEvaluateCurve);
                        }
                    }
                    break;
                case EChangeEffStep.bgFadeIn:
                    {
                        _fCurFadeRateTime -= Time.deltaTime;

                        _InLayer.UpdateEffect(curEvaluateCurve);

                        // The final frame clamps the time to 0 and forces an effect value of 1,
                        // whatever the curve gives at 0.
                        if (0f >= _fCurFadeRateTime)
                        {
                            _eChangeStep = EChangeEffStep.stop;

                            _fCurFadeRateTime = 0f;

                            _InLayer.UpdateEffect(1f);

                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns the GameObject of each non-null registered layer to ResourceManager before
        /// clearing the static reference.
        /// </summary>
        void OnDestroy()
        {
            if (_dicLayers != null)
            {
                var lst = _dicLayers.Values.ToList();

                for(int i = lst.Count - 1; i >= 0; i--)
                {
                    if (lst[i] != null)
                    {                        
                        ResourceManager.ReturnObject(lst[i].gameObject);
                    }
                }
            }
            _Instance = null;
        }


        public static FrontEndUI instance
        {
            get
            {
                if (null == _Instance)
                {
                    _Instance = FindObjectOfType<FrontEndUI>();
                }
                return _Instance;
            }
        }


    }
}
