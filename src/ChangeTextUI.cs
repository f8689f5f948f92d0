/*
 * Fills a Text label with a localized string whose table index is first read from the label's own
 * text, optionally formatted with arguments, and refreshes it whenever the language manager
 * signals a change.
 */
using TELRATO.Languages;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace TELRATO {
    public class ChangeTextUI : MonoBehaviour {
        UnityEngine.UI.Text text;
        int _Index = 0;

        object[] _args;

        /// <summary>
        /// Makes Awake run once, whether Unity or UpdateText calls it first.
        /// </summary>
        bool _awakeCheck = false;

        private void Awake() {
            if (_awakeCheck == true)
                return;

            _awakeCheck = true;
            text = GetComponent<Text>();

            int.TryParse(text.text, out _Index);

            // An index of 0, including text that is not a number, leaves the label unregistered
            // and unchanged.
            if (_Index == 0) {
                return;
            }

            //언어 바끨 때가 됐을 때 실행
            Singleton<LanguageManager>.instance.RegistLanguage(UpdateText);

            //init Text
            UpdateText();
        }

        public void SetText(int iFormatIndex, object[] args) {
            _Index = iFormatIndex;
            _args = args;

            UpdateText();
        }

        //언어가 바뀌었을 때 혹은 이 Ui를 갱신해줄 때에만 순회방식으로 갱신해줍니다.
        public void UpdateText() {
            if (_awakeCheck == false) {
                Awake();
                return;
            }

            string strText = Singleton<TableManager>.instance.language.GetLanguage(_Index);

            if (_args != null) {
                try {
                    text.text = string.Format(strText, _args);
                }
                catch (Exception res) {
                    Debug.LogError(string.Format("UpdateText Error : {0}", _Index));
                    Debug.LogError(res.ToString());
                }
            }
            else {
                text.text = strText;
            }
        }
    }
}
