/*
 * Switches the lobby UI between its sections one at a time. Each Show method hides every object in
 * _all, activates its own section, records it in _curMode and sets the shared title. ShowTutorial
 * and HideTutorial overlay the tutorial by hiding or restoring _curMode without changing it. The
 * debug button starts hidden, and ShowDebugMenu opens the debug menu held by ContentsManager.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TELRATO
{
    public class Panel_Lobby : TELRATO.UI.Panel
    {
        [System.Serializable]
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

          public Text _titleText;


            public GameObject[] _all;
            public Button _debugBtn;
        }

        [SerializeField]
        private Inspactor _inspactor = new Inspactor();
        /// <summary>
        /// Holds the section most recently shown by a Show method. It is null until one has run,
        /// and in that case the tutorial methods skip it.
        /// </summary>
        GameObject _curMode;

        public override void Awake()
        {
            base.Awake();

            // The button is hidden whenever it is assigned, and no method in this panel shows it
            // again.
            if (_inspactor._debugBtn != null)
            {
                _inspactor._debugBtn.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Each Show method hides only what _all lists, so a section left out of that array would
        /// stay visible beside the new one. An empty title argument clears the title text.
        /// </summary>
        public void ShowLobby(string strTitleName = "")
        {
            HideAll();

            _inspactor._lobby.SetActive(true);
            _curMode = _inspactor._lobby;
            _inspactor._titleText.text = strTitleName;
        }

        public void ShowAct(string strTitleName = "")
        {
            HideAll();

            _inspactor._act.SetActive(true);
            _curMode = _inspactor._act;
            _inspactor._titleText.text = strTitleName;
        }

        public void ShowEpisode(string strTitleName = "")
        {
            HideAll();

            _inspactor._episode.SetActive(true);
            _curMode = _inspactor._episode;
            _inspactor._titleText.text = strTitleName;
        }

        public void ShowStage(string strTitleName = "")
        {
            HideAll();

            _inspactor._stageSelect.SetActive(true);
            _curMode = _inspactor._stageSelect;
            _inspactor._titleText.text = strTitleName;
        }

        public void ShowMissionSetting(string strTitleName = "")
        {
            HideAll();

            _inspactor._missionSetting.SetActive(true);
            _curMode = _inspactor._missionSetting;
            _inspactor._titleText.text = strTitleName;
        }

        public void ShowTree(string strTitleName = "")
        {
            HideAll();

            _inspactor._tree.SetActive(true);
            _curMode = _inspactor._tree;
            _inspactor._titleText.text = strTitleName;
        }

        public void ShowTreeBuy(string strTitleName = "")
        {
            HideAll();

            _inspactor._treeGunship.SetActive(true);
            _curMode = _inspactor._treeGunship;
            _inspactor._titleText.text = strTitleName;
        }

        public void ShowHangarMode(string strTitleName = "")
        {
            HideAll();

            _inspactor._hangarMode.SetActive(true);
            _curMode = _inspactor._hangarMode;
            _inspactor._titleText.text = strTitleName;
        }

        public void ShowHangarWeapon(string strTitleName = "")
        {
            HideAll();

            _inspactor._hangarWeapon.SetActive(true);
            _curMode = _inspactor._hangarWeapon;
            _inspactor._titleText.text = strTitleName;
        }

        public void ShowHangarGunship(string strTitleName = "")
        {
            HideAll();

            _inspactor._hangarGunship.SetActive(true);
            _curMode = _inspactor._hangarGunship;
            _inspactor._titleText.text = strTitleName;
        }

        /// <summary>
        /// strTitleName is ignored here. Only the objects in _all are deactivated, and _curMode and
        /// the title are left as they were.
        /// </summary>
        public void HideAll(string strTitleName = "")
        {
            int childCount = _inspactor._all.Length;
            for (int idx = 0; idx < childCount; idx++)
            {
                _inspactor._all[idx].SetActive(false);
            }
         }

        /// <summary>
        /// Leaves the title and _curMode unchanged so that HideTutorial can re-enable the same
        /// section afterwards; strTitleName is ignored.
        /// </summary>
        public void ShowTutorial(string strTitleName = "")
        {
            if (_curMode != null)
                _curMode.SetActive(false);

            if (_inspactor._tutorial != null)
                _inspactor._tutorial.SetActive(true);

        }

        public void HideTutorial(string strTitleName = "")
        {
            // Reactivates the recorded section even if HideAll ran after ShowTutorial, because
            // HideAll never clears _curMode.
            if (_curMode != null)
                _curMode.SetActive(true);

            if (_inspactor._tutorial != null)
                _inspactor._tutorial.SetActive(false);

        }

        public void ShowDebugMenu()
        {
            ContentsManager.instance._debugMenu.Show();
        }
    }
}
