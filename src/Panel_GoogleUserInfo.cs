/*
 * An account panel showing a profile picture and name, with login, save and load buttons. Awake
 * gives each button two listeners: one forwards to an optional public callback and the other plays
 * the base panel's click sound. SetProfile is how the owning code pushes the user's picture and
 * name into the panel.
 */
using TELRATO.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class Panel_GoogleUserInfo : Panel
    {
        [Serializable]
        public class Inspactor
        {
            public RawImage _profile;
            public Text _name;
            public Text _state;

            public Button _login;
            public Button _save;
            public Button _load;
        }

        [SerializeField]
        Inspactor _inspactor = new Inspactor();

        public Action _onLoginBtn;
        public Action _onSaveBtn;
        public Action _onLoadBtn;

        public override void Awake()
        {
            base.Awake();

            _inspactor._login.onClick.AddListener(OnLogin);
            _inspactor._save.onClick.AddListener(OnSave);
            _inspactor._load.onClick.AddListener(OnLoad);

            // UnityEvent listeners run in the order they were added, so each callback fires before
            // its click sound.
            _inspactor._login.onClick.AddListener(this.OnClickSound);
            _inspactor._save.onClick.AddListener(this.OnClickSound);
            _inspactor._load.onClick.AddListener(this.OnClickSound);
        }

        public void SetProfile(Texture2D t2d, string name)
        {
            _inspactor._name.text = name;
            _inspactor._profile.texture = t2d;
        }

        /// <summary>
        /// Each handler skips the call when no callback is assigned, so a button can be left
        /// without one.
        /// </summary>
        void OnLogin()
        {
            if (_onLoginBtn != null)
            {
                _onLoginBtn();
            }
        }

        void OnSave()
        {
            if (_onSaveBtn != null)
            {
                _onSaveBtn();
            }
        }

        void OnLoad()
        {
            if (_onLoadBtn != null)
            {
                _onLoadBtn();
            }
        }
    }
}
