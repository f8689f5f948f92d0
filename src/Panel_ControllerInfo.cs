/*
 * Shows one controller-help layout at a time for the current screen (lobby, hangar, tree, act,
 * episode, stage, mission setting) and can swap it for a tutorial layout. Each Show method hides
 * every object in _all, activates its own object and remembers it in _curMode. ShowTutorial and
 * HideTutorial switch between that remembered object and the tutorial object without touching the
 * rest. The tutorial button passes its clicks to the _tutotialBtnSelected callback.
 */
using UnityEngine;
using System;
using UnityEngine.UI;


namespace TELRATO
{
    // 컨트롤러의 현재 상태체크
    public class Panel_ControllerInfo : TELRATO.UI.Panel
    {
        [Serializable]
        public class Inspactor
        {
            public GameObject _lobby;

            public GameObject _hangarMode;
            public GameObject _hangarWeapon;
            public GameObject _hangarGunship;

            public GameObject _tree;
            public GameObject _treeGunship;

            public GameObject _act;
            public GameObject _episode;
            public GameObject _stageSelect;
            public GameObject _missionSetting;

            public GameObject _tutorial;

            /// <summary>
            /// HideAll deactivates only what is listed here, so a layout shown by a Show method
            /// must be in this array to be hidden on the next switch.
            /// </summary>
            public GameObject[] _all;

            public Button _tutorialBtn;
        }

        /// <summary>
        /// Layout shown by the last Show call. HideAll does not clear it, and it stays null until
        /// the first Show call.
        /// </summary>
        private GameObject _curMode;


        [SerializeField]
        private Inspactor _inspactor = new Inspactor();


        public Action _tutotialBtnSelected;

        /// <summary>
        /// Only sets whether the button can be pressed; the button stays visible.
        /// </summary>
        public void TutorialBtnEnable(bool isEnable)
        {
            _inspactor._tutorialBtn.interactable = isEnable;
        }

        public override void Awake()
        {
            base.Awake();

           

            // Both listeners are on the same button, so one click runs the callback and then
            // OnClickSound.
            _inspactor._tutorialBtn.onClick.AddListener(TutotialBtnSelected);
            _inspactor._tutorialBtn.onClick.AddListener(OnClickSound);
        }

        private void TutotialBtnSelected()
        {
            _tutotialBtnSelected();
        }



        public void ShowLobby()
        {
            HideAll();
            _inspactor._lobby.SetActive(true);
            _curMode = _inspactor._lobby;
        }

        public void ShowAct()
        {
            HideAll();
            _inspactor._act.SetActive(true);
            _curMode = _inspactor._act;
        }

        public void ShowEpisode()
        {
            HideAll();
            _inspactor._episode.SetActive(true);
            _curMode = _inspactor._episode;
        }

        public void ShowStage()
        {
            HideAll();
            _inspactor._stageSelect.SetActive(true);
            _curMode = _inspactor._stageSelect;
        }

        public void ShowMissionSetting()
        {
            HideAll();
            _inspactor._missionSetting.SetActive(true);
            _curMode = _inspactor._missionSetting;
        }

        public void ShowTree()
        {
            HideAll();
            _inspactor._tree.SetActive(true);
            _curMode = _inspactor._tree;
        }

        public void ShowTreeBuy()
        {
            HideAll();
            _inspactor._treeGunship.SetActive(true);
            _curMode = _inspactor._treeGunship;
        }

        public void ShowHangarMode()
        {
            HideAll();
            _inspactor._hangarMode.SetActive(true);
            _curMode = _inspactor._hangarMode;
        }

        public void ShowHangarWeapon()
        {
            HideAll();
            _inspactor._hangarWeapon.SetActive(true);
            _curMode = _inspactor._hangarWeapon;
        }

        public void ShowHangarGunship()
        {
            HideAll();
            _inspactor._hangarGunship.SetActive(true);
            _curMode = _inspactor._hangarGunship;
        }

        public void HideAll()
        {
            for (int i = 0; i < _inspactor._all.Length; i++)
            {
                _inspactor._all[i].SetActive(false);
            }
        }

        /// <summary>
        /// Before any Show call _curMode is null, so only the tutorial is activated. A Show call
        /// made while the tutorial is up hides every object in _all; the tutorial object is turned
        /// off there only if it is listed in _all.
        /// </summary>
        public void ShowTutorial()
        {
            if(_curMode!=null)
                _curMode.SetActive(false);
            if (_inspactor._tutorial != null)
                _inspactor._tutorial.SetActive(true);
        }
        /// <summary>
        /// Restores the layout remembered by the last Show call.
        /// </summary>
        public void HideTutorial()
        {
            if (_curMode != null)
                _curMode.SetActive(true);
            if (_inspactor._tutorial != null)
                _inspactor._tutorial.SetActive(false);
        }
    }
}
