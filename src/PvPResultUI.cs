/*
 * Shows the end-of-match PvP result panel. Start copies both teams' user lists from
 * PvPStageManager, reports a PvP play quest event, then Init hides the panel and fills up to four
 * name and icon slots per side. SetResultUI, called later, reveals the panel, writes the score and
 * names, picks the winner badge and marks each slot as alive or dead. It relies on the names Init
 * left in the slots to know which ones hold a unit. OnNotify routes each result type to activating
 * InGameUI.pvpresultui, and OnClick returns to the Lobby scene in PvP mode.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;

namespace TELRATO
{
    public class PvPResultUI : MonoBehaviour
    {
        /// <summary>
        /// Result kinds accepted by OnNotify; each of the three ends in the same panel activation.
        /// </summary>
        public enum ePvPResultType
        {
            eTimeOver,
            eMissionClear,
            eMissionFailed,
        };

        public Image _BGImage;

        public Text _resultText;
        public Text _pointText;
        public Text _pointNumberText;
        public Text _playerName;
        public Text _enemyName;
        public Text _touch;

        public Image _playerWin;
        public Image _EnemtyWin;

        /// <summary>
        /// Index i in every slot array matches index i in _listPlayerUser or _listEnemyUser, and
        /// Init and SetResultUI index 0 to 3, so each array needs four assigned elements.
        /// </summary>
        public Image[] _aPlayerUnitImage = new Image[4];
        public Image[] _aEnemyUnitImage = new Image[4];
        public Text[] _aPlayerUnitName = new Text[4];
        public Text[] _aEnemyUnitName = new Text[4];

        public Image[] _aPlayerDeath = new Image[4];
        public Image[] _aEnemyDeath = new Image[4];
        public Image[] _aPlayerIcon = new Image[4];
        public Image[] _aEnemyIcon = new Image[4];

        /// <summary>
        /// Slot backgrounds: index 0 is used for living units, index 1 for dead or empty slots.
        /// </summary>
        public Sprite[] _aSpriteBG = new Sprite[2];

        /// <summary>
        /// Filled in Start; with no PvPStageManager both stay empty and every slot is treated as
        /// empty.
        /// </summary>
        [HideInInspector]
        public List<User> _listPlayerUser = new List<User>();
        [HideInInspector]
        public List<User> _listEnemyUser = new List<User>();

        // Use this for initialization
        void Start()
        {
            if( PvPStageManager.instance != null )
            {
                _listPlayerUser.AddRange(PvPStageManager.instance._listPlayerUser);
                _listEnemyUser.AddRange(PvPStageManager.instance._listEnemyUser);
            }

            // Reported each time this component starts, whatever the result; the win event is
            // reported separately in SetResultUI.
            Singleton<QuestManager>.instance.SetQuestEvent(QuestType.Quest_PVPPlay);

            Init();
        }

        public void SetActive( bool bActive )
        {
            if( gameObject.activeSelf != bActive )
            {
                gameObject.SetActive(bActive);
            }
        }

        void Init()
        {
            _BGImage.enabled = false;
   
            _resultText.enabled = false;
            _pointText.enabled = false;
            _pointNumberText.enabled = false;
            _playerName.enabled = false;
            _enemyName.enabled = false;

            // The name text doubles as the occupancy marker: an occupied slot gets its localized
            // unit name, an empty one gets string.Empty, and SetResultUI later reveals only slots
            // whose name is non-empty.
            for ( int i = 0; i < 4; ++i )
            {
                if( i < _listPlayerUser.Count && _listPlayerUser[i] != null )
                {
                    string text = TableManager.instance.language.GetLanguage(_listPlayerUser[i].playerUnitData.UnitName);
                    _aPlayerUnitName[i].text = text;
                    _aPlayerIcon[i].sprite = InGameUI.instance._imageGunshipIcon[_listPlayerUser[i].playerUnitData.Icon];
                }
                else
                {
                    _aPlayerUnitName[i].text = string.Empty;
                    _aPlayerUnitImage[i].enabled = false;
                    _aPlayerIcon[i].enabled = false;
                    _aPlayerDeath[i].enabled = false;
                }

                // The enemy side also requires playerUnitData, so an enemy user without unit data
                // is shown as an empty slot.
                if ( i < _listEnemyUser.Count && _listEnemyUser[i] != null && _listEnemyUser[i].playerUnitData != null)
                {
                    string text = TableManager.instance.language.GetLanguage(_listEnemyUser[i].playerUnitData.UnitName);
                    _aEnemyUnitName[i].text = text;
                    _aEnemyIcon[i].sprite = InGameUI.instance._imageGunshipIcon[_listEnemyUser[i].playerUnitData.Icon];
                }
                else
                {
                    _aEnemyUnitName[i].text = string.Empty;
                    _aEnemyUnitImage[i].enabled = false;
                    _aEnemyIcon[i].enabled = false;
                    _aEnemyDeath[i].enabled = false;
                }

                // Every slot's background and name start hidden, occupied or not; SetResultUI
                // turns them on.
                _aPlayerUnitImage[i].enabled = false;
                _aEnemyUnitImage[i].enabled = false;
                _aPlayerUnitName[i].enabled = false;
                _aEnemyUnitName[i].enabled = false;
            }
        }

        /// <summary>
        /// Must run after Init, because it reads the slot names Init wrote. It also needs
        /// PvPStageManager, its selected match data and UserData to be present.
        /// </summary>
        public void SetResultUI()
        {
            _BGImage.enabled = true;
            _resultText.enabled = true;
            _pointText.enabled = true;
            _pointNumberText.text = PvPStageManager.instance.Score.ToString();
            _pointNumberText.enabled = true;
            _playerName.enabled = true;
            _enemyName.enabled = true;
            _playerName.text = UserData.instance.User.Data.nick.ToString();
            _enemyName.text = PvPStageManager.instance.PlayerData._selecctPvPMatchData._strUserID.ToString();

            // A win shows the player badge and reports the PvP win quest event; a loss shows the
            // enemy badge.
            if (PvPStageManager.instance._bWin)
            {
                _playerWin.enabled = true;
                _EnemtyWin.enabled = false;


                Singleton<QuestManager>.instance.SetQuestEvent(QuestType.Quest_PVPWin);
            }
            else
            {
                _playerWin.enabled = false;
                _EnemtyWin.enabled = true;
            }
            
            // A slot with a living unit gets _aSpriteBG[0] and its death mark hidden. A dead unit,
            // a null user or an index past the list gets _aSpriteBG[1] and keeps the death mark
            // state Init left, which is hidden for empty slots.
            for (int i = 0; i < 4; ++i)
            {
                // player
                if (_aPlayerUnitName[i].text.Length > 0)
                {
                    _aPlayerUnitImage[i].enabled = true;
                    _aPlayerUnitName[i].enabled = true;
                }

                // enemy
                if (_aEnemyUnitName[i].text.Length > 0)
                {
                    _aEnemyUnitImage[i].enabled = true;
                    _aEnemyUnitName[i].enabled = true;
                }

                // player
                if (i < _listPlayerUser.Count && _listPlayerUser[i] != null && _listPlayerUser[i].death == false)
                {
                    _aPlayerUnitImage[i].sprite = _aSpriteBG[0];
                    _aPlayerDeath[i].enabled = false;
                }
                else
                {
                    _aPlayerUnitImage[i].sprite = _aSpriteBG[1];
                }

                // enemy
                if (i < _listEnemyUser.Count && _listEnemyUser[i] != null && _listEnemyUser[i].death == false)
                {
                    _aEnemyUnitImage[i].sprite = _aSpriteBG[0];
                    _aEnemyDeath[i].enabled = false;
                }
                else
                {
                    _aEnemyUnitImage[i].sprite = _aSpriteBG[1];
                }
            }
        }

        /// <summary>
        /// Values outside the three cases are ignored.
        /// </summary>
        public void OnNotify(ePvPResultType type)
        {
            switch (type)
            {
                case ePvPResultType.eTimeOver:
                    TimeOver();
                    break;
                case ePvPResultType.eMissionClear:
                    MissionClear();
                    break;
                case ePvPResultType.eMissionFailed:
                    MissionFailed();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// MissionClear, MissionFailed and TimeOver each only activate InGameUI.pvpresultui when it
        /// is set; filling in the panel is left to SetResultUI.
        /// </summary>
        void MissionClear()
        {
            if (InGameUI.pvpresultui != null)
                InGameUI.pvpresultui.SetActive(true);
        }

        void MissionFailed()
        {
            if (InGameUI.pvpresultui != null)
                InGameUI.pvpresultui.SetActive(true);
        }

        void TimeOver()
        {
            if (InGameUI.pvpresultui != null)
                InGameUI.pvpresultui.SetActive(true);
        }

        public void OnClick()
        {
            // The lobby mode is set before the load, so it is in place when the Lobby scene opens.
            ContentsManager.instance._tmpLobbyUI._mode = EGameMode.pvp;
            SceneManager.LoadScene("Lobby");
        }
    }
}
