/// <summary>
/// 남은 탄약별 횟수 툴팁.
/// </summary>
using System;
using UnityEngine;
using UnityEngine.UI;
using TELRATO.Languages;

namespace TELRATO
{
    /// <summary>
    /// Shows the ammo cost of a Normal, Special and PVP stage while entry is blocked, keeps it
    /// fully visible for ViewTime seconds, fades every listed graphic out over FadeTime seconds,
    /// then deactivates Root.
    /// </summary>
    public class AmmoCostTooltipUI : MonoBehaviour
    {
        /// <summary>
        /// None means hidden and idle, View counts down the display time and Fade counts down the
        /// fade time while lowering alpha; Update only acts in View and Fade.
        /// </summary>
        protected enum EState
        {
            None,
            View,
            Fade
        }
        [Serializable]
        public class Inspactor
        {
            [Header("[Graphic]")]
            public Graphic[] GraphicObjects;
            [Header("[Direction]")]
            public float ViewTime;
            public float FadeTime;
            [Header("[Text]")]
            public Text Message;
            public Text Kind_1;
            public Text Value_1;
            public Text Kind_2;
            public Text Value_2;
            public Text Kind_3;
            public Text Value_3;
            [Header("[Root]")]
            public GameObject Root;
        }

        protected EState _state;
        /// <summary>
        /// Seconds left in the current phase; the same counter is reloaded with ViewTime on show
        /// and with FadeTime when fading starts.
        /// </summary>
        protected float _time;
        [SerializeField]
        private Inspactor _inspactor = new Inspactor();

        /// <summary>
        /// When _IsImpossibleEnter is false the tooltip is hidden at once with alpha 0; otherwise
        /// the labels and costs are refreshed and the view timer restarts.
        /// </summary>
        public void UpdateTooltip()
        {
            if (Singleton<AmmoCostCalculator>.instance._IsImpossibleEnter)
            {
                UpdateText();
                // Removing the handler before adding it keeps repeated calls from registering
                // UpdateText twice, as long as the manager removes a matching delegate.
                Singleton<LanguageManager>.instance.UnregistLanguage(UpdateText);
                Singleton<LanguageManager>.instance.RegistLanguage(UpdateText);
                // The format groups thousands and keeps at least one digit, so 1234567 becomes
                // 1,234,567 and 0 becomes 0 where the culture's group separator is a comma.
                _inspactor.Value_1.text = string.Format("{0:##,##0}", Singleton<AmmoCostCalculator>.instance.GetCost(EStageType.Normal));
                _inspactor.Value_2.text = string.Format("{0:##,##0}", Singleton<AmmoCostCalculator>.instance.GetCost(EStageType.Special));
                _inspactor.Value_3.text = string.Format("{0:##,##0}", Singleton<AmmoCostCalculator>.instance.GetCost(EStageType.PVP));
                // Alpha is forced back to 1 when the call arrives in None or mid-fade; a call
                // during View only restarts the timer.
                if (_state != EState.View)
                    SetAlpha(1f);
                _state = EState.View;
                _time = _inspactor.ViewTime;
                _inspactor.Root.SetActive(true);
            }
            else
            {
                SetAlpha(0f);
                _state = EState.None;
                _inspactor.Root.SetActive(false);
            }
        }
        protected void UpdateText()
        {
            _inspactor.Message.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Lobby_TooltipAmmoCost);
            _inspactor.Kind_1.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Lobby_TooltipKind1);
            _inspactor.Kind_2.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Lobby_TooltipKind2);
            _inspactor.Kind_3.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Lobby_TooltipKind3);
        }

        protected void Update()
        {
            switch(_state)
            {
                case EState.View:
                    UpdateView();
                    break;
                case EState.Fade:
                    UpdateFade();
                    break;
            }
        }
        /// <summary>
        /// If ViewTime is 0 or less the guard never passes, so the tooltip stays in View until
        /// UpdateTooltip hides it.
        /// </summary>
        protected void UpdateView()
        {
            if (_time > 0f)
            {
                _time -= Time.deltaTime;
                if (_time <= 0f)
                {
                    // Any overshoot is dropped: with 0.01 s left and a 0.016 s frame, the fade
                    // still gets the full FadeTime.
                    _time = _inspactor.FadeTime;
                    _state = EState.Fade;
                }
            }
        }
        /// <summary>
        /// Alpha follows the remaining time linearly, e.g. FadeTime 0.5 with 0.25 s left gives
        /// alpha 0.5; at zero the language callback is dropped and Root is deactivated.
        /// </summary>
        protected void UpdateFade()
        {
            if (_time > 0f)
            {
                _time -= Time.deltaTime;
                if (_time <= 0f)
                {
                    Singleton<LanguageManager>.instance.UnregistLanguage(UpdateText);
                    SetAlpha(0f);
                    _state = EState.None;
                    _inspactor.Root.SetActive(false);
                }
                else
                    SetAlpha(_time / _inspactor.FadeTime);
            }
        }
        protected void SetAlpha(float a)
        {
            for (int i = 0; i < _inspactor.GraphicObjects.Length; i++)
            {
                Graphic g = _inspactor.GraphicObjects[i];
                // Color is a struct, so a new value with the old RGB and the new alpha is assigned
                // back.
                g.color = new Color(g.color.r, g.color.g, g.color.b, a);
            }
        }
    }
}
