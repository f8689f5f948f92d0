/*
 * Wires the pause button in Awake so that a click runs the _pauseBtn action and then OnClickSound.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class Panel_InGameMenu : TELRATO.UI.Panel
    {
        [System.Serializable]
        public class Inspactor
        {
            [SerializeField]
            public Button _pauseBtn;
        }

        [SerializeField]
        private Inspactor _inspactor = new Inspactor();

        public Action _pauseBtn;
        public override void Awake()
        {
            base.Awake();

            _inspactor._pauseBtn.onClick.AddListener(OnPauseBtn);
            _inspactor._pauseBtn.onClick.AddListener(OnClickSound);
        }

        void OnPauseBtn()
        {
            // _pauseBtn must be assigned before the first click, because it is invoked directly.
            _pauseBtn();
        }
    }
}
