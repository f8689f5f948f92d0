/*
 * Save/load options screen with two states. The button state shows the save and load buttons, and
 * the message state shows a text node in their place. Clicks go to _selectedSave or _selectedLoad
 * before OnClickSound. Awake starts in the button state, so the true default of _stateMessage is
 * overwritten there.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TELRATO.UI;

namespace TELRATO
{
    public class Panel_OptionSaveLoad : Panel
    {
        [Serializable]
        public class Inspactor
        {
            public Button _saveBtn;
            public Button _loadBtn;
            public GameObject _buttonNode;
            public GameObject _messageNode;
            public Text _messageText;
        }


        [SerializeField]
        private Inspactor _inspactor = new Inspactor();


        public Action _selectedSave;
        public Action _selectedLoad;
        /// <summary>
        /// Records which state is shown: true while the message node is visible.
        /// </summary>
        public bool _stateMessage = true;

        public override void Awake()
        {
            base.Awake();

            _inspactor._saveBtn.onClick.AddListener(() => { _selectedSave(); });
            _inspactor._loadBtn.onClick.AddListener(() => { _selectedLoad(); });

            _inspactor._saveBtn.onClick.AddListener(OnClickSound);
            _inspactor._loadBtn.onClick.AddListener(OnClickSound);

            StateButton();
        }

        public void StateButton()
        {
            _inspactor._buttonNode.SetActive(true);
            _inspactor._messageNode.SetActive(false);
            _stateMessage = false;
        }

        public void StateMessage()
        {
            _inspactor._buttonNode.SetActive(false);
            _inspactor._messageNode.SetActive(true);
            _stateMessage = true;
        }

        /// <summary>
        /// Only sets the text; StateMessage is what makes it visible.
        /// </summary>
        public void Message(string msg)
        {
            _inspactor._messageText.text = msg;
        }
        
    }
}
