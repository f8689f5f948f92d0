/*
 * Shows the in-game time as localized text. Show caches two language strings and registers
 * UpdateText so they are fetched again when the language changes. UpdateTime drops the fractional
 * seconds and puts the whole number into the chosen string's {0} placeholder. Example: time 12.9
 * with invert false shows the normal text with 12.
 */
using UnityEngine;
using TELRATO;
using TELRATO.Languages;
namespace TELRATO.Contents.UI
{
    public class InGameTime : TELRATO.UI.Base<Panel_InGameTime>
    {
        private string text = string.Empty;
        private string invertText = string.Empty;

        public InGameTime()
        {
            this.panelVRName = "ui_Panel_InGameTime_WS";
            this.panelName = "ui_Panel_InGameTime_WS";
        }

        public override void Show()
        {
            base.Show();
            
            // Unregistering first keeps a single registration across repeated Shows.
            Singleton<LanguageManager>.instance.UnregistLanguage(UpdateText);
            Singleton<LanguageManager>.instance.RegistLanguage(UpdateText);
            if (Singleton<TableManager>.IsExist())
            {
                text = Singleton<TableManager>.instance.language.GetLanguage(201022);
                invertText = Singleton<TableManager>.instance.language.GetLanguage(201021);
            }
        }

        public void UpdateTime(bool invert,float time)
        {
            string timeText = string.Empty;
            int text1 = (int)time;

            if (invert)
            {
                // Plain text replacement rather than string.Format, so other braces in the text
                // are left alone.
                timeText = invertText.Replace("{0}", text1.ToString());
            }
            else
            {
                timeText = text.Replace("{0}", text1.ToString());
            }

            if (_panel != null)
            {
                _panel.Display(timeText);
            }
        }
        private void UpdateText()
        {
            if (!Singleton<TableManager>.IsExist())
            {
                return;
            }
            text = Singleton<TableManager>.instance.language.GetLanguage(201022);
            invertText = Singleton<TableManager>.instance.language.GetLanguage(201021);
        }
    }
}
