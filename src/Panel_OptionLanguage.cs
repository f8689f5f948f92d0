/*
 * Two-option language selector: a change on either toggle calls OnClickSound and then that
 * toggle's own callback with the new state. SelectedButton sets both toggles from a stored choice.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

namespace TELRATO
{
    public class Panel_OptionLanguage : TELRATO.UI.Panel
    {
        [Serializable]
        public class Inspactor
        {
            public ToggleCustom _koreaBtn;
            public ToggleCustom _englishBtn;
        }


        [SerializeField]
        private Inspactor _inspactor = new Inspactor();

        public Action<bool> _onKorea;
        public Action<bool> _onEnglish;

        public override void Awake()
        {
            base.Awake();


            _inspactor._koreaBtn.onValueChanged.AddListener((bool result) => { OnClickSound(); });
            _inspactor._englishBtn.onValueChanged.AddListener((bool result) => { OnClickSound(); });


            _inspactor._koreaBtn.onValueChanged.AddListener((bool result) => { _onKorea(result); });
            _inspactor._englishBtn.onValueChanged.AddListener((bool result) => { _onEnglish(result); });
        }

        /// <summary>
        /// Index 1 turns on the Korea toggle; every other value, including 0 and negatives, turns
        /// on English. Both toggles are set explicitly, so one ends up on and the other off.
        /// </summary>
        public void SelectedButton(int index)
        {
            if (index == 1)
            {
                _inspactor._koreaBtn.isOn = true;
                _inspactor._englishBtn.isOn = false;
            }
            else
            {
                _inspactor._koreaBtn.isOn = false;
                _inspactor._englishBtn.isOn = true;
            }
        }

    }
}
