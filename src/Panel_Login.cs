/*
 * Login screen that enables its login and create buttons only when both fields are filled and the
 * network manager is not sending, then hands requests to GameMsgHandler. Start wires the three
 * buttons, disables the two online ones and keeps the screen awake. Update then re-checks the
 * buttons every frame. The online paths prepare and save user data, mark it online, build the
 * handler, send a request and store the typed ID as the nickname.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace TELRATO
{
    public class Panel_Login : TELRATO.UI.Panel
    {
        [System.Serializable]
        public class Inspactor
        {
            [Header("[Login]")]
            public Text loginText;
            public RectTransform idBack;
            public Text idText;
            public RectTransform passBack;
            public Text passText;

            public Text id;
            public InputField pass;

            public Button offlineBtn;
            public Button loginButton;
            public Button createButton;
        }

        [SerializeField]
        Inspactor _inspactor = new Inspactor();


        #region Interface 구현 (IPanel)

        public override void Start()
        {
            base.Start();

            _inspactor.createButton.onClick.AddListener(() => { OnCreateID(); });
            _inspactor.loginButton.onClick.AddListener(() => { OnLogin(); });
            _inspactor.offlineBtn.onClick.AddListener(() => { OnOffLine(); });
            _inspactor.loginButton.interactable = false;
            _inspactor.createButton.interactable = false;

            // NeverSleep keeps the device screen on, and nothing in this panel restores the
            // previous timeout.
            UnityEngine.Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
        #endregion

        private void Update()
        {
            // The two branches keep both buttons in step. They become interactable only when both
            // fields are non-empty and no message is being sent, and they turn off as soon as
            // either field empties. The sending flag is checked only when turning them on, so a
            // send that starts later does not disable them here.
            if (_inspactor.loginButton.interactable == false)
            {
                // 입력값 확인
                if (0 < _inspactor.id.text.Length && 0 < _inspactor.pass.text.Length)
                {
                    if (_inspactor.loginButton.interactable == false && CNetMgr.instance.isSendMessage == false)
                    {
                        _inspactor.loginButton.interactable = true;
                        _inspactor.createButton.interactable = true;
                    }
                }
            }
            else
            {
                // 입력값 조회
                if (_inspactor.id.text.Length == 0 || _inspactor.pass.text.Length == 0)
                {
                    _inspactor.loginButton.interactable = false;
                    _inspactor.createButton.interactable = false;
                }
            }
        }
        #region # Event

        public void OnCreateID()
        {
            Singleton<UserData>.instance.ArrangeParts();
            Singleton<UserData>.instance.OnSave();
            Singleton<UserData>.instance.Online = true;
            _inspactor.createButton.interactable = false;

            CreateIDRequest _reqCheckID = new CreateIDRequest();
            _reqCheckID.strID = _inspactor.id.text;

            // On both online paths Build runs before OnSend.
            TSingleton<GameMsgHandler>.instance.Build();
            TSingleton<GameMsgHandler>.instance.OnSend(_reqCheckID);

            Singleton<UserData>.instance.User.Data.nick = _inspactor.id.text;
            // This disables the Button component itself. Update changes only interactable, so its
            // per-frame check cannot bring this button back.
            _inspactor.createButton.enabled = false;
        }

        public void OnLogin()
        {
            Singleton<UserData>.instance.ArrangeParts();
            Singleton<UserData>.instance.OnSave();
            Singleton<UserData>.instance.Online = true;
            _inspactor.loginButton.interactable = false;

            LoginRequest _reqCheckID = new LoginRequest();
            _reqCheckID.strToken = _inspactor.id.text;

            TSingleton<GameMsgHandler>.instance.Build();
            TSingleton<GameMsgHandler>.instance.OnSend(_reqCheckID);

            Singleton<UserData>.instance.User.Data.nick = _inspactor.id.text;
            _inspactor.loginButton.enabled = false;
        }

        public void RemoveID()
        {

            RemoveIDRequest _reqCheckID = new RemoveIDRequest();
            _reqCheckID.strID = _inspactor.id.text;
            TSingleton<GameMsgHandler>.instance.OnSend(_reqCheckID);
        }

        public void OnOffLine()
        {
            Singleton<UserData>.instance.ArrangeParts();
            if (_inspactor.offlineBtn.gameObject.activeSelf)
                _inspactor.offlineBtn.gameObject.SetActive(false);
            // Unlike the online paths, this one does not save user data or set Online before
            // building the handler with false and sending an empty request.
            TSingleton<GameMsgHandler>.instance.Build(false);
            TSingleton<GameMsgHandler>.instance.OnSend(new LoginRequest());

        }
        #endregion
    }
}
