/*
 * Keeps the HP strip for both PvP teams, with four player and four enemy slots. Each slot pairs
 * name, background and HP bar widgets with a User from the PvP stage manager. Start binds users to
 * slots by index and InitName labels or hides each slot once. Update then scales each HP bar to
 * the user's current share of max HP every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class PvPHPPanelUI : MonoBehaviour
    {
        /// <summary>
        /// Serializable so each slot's widgets can be wired in the inspector; user is filled at
        /// runtime by Start.
        /// </summary>
        [System.Serializable]
        public class UnitInfo
        {
            public Text UnitName = null;
            public Image NameBG = null;
            public RectTransform RtfHPImageBG = null;
            public RectTransform RtfHPImage = null;

            public User user = null;
        }

        /// <summary>
        /// InitName and Update index both lists from 0 to 3, so each list needs at least four
        /// entries. Start also needs one entry per user the manager holds.
        /// </summary>
        public List<UnitInfo> PlayerUnits = new List<UnitInfo>();
        public List<UnitInfo> EnemyUnits = new List<UnitInfo>();

        public Color _colorDeath = new Color();

        void Start()
        {
            if (Singleton<PvPStageManager>.instance != null)
            {
                int iSize = Singleton<PvPStageManager>.instance._listPlayerUser.Count;
                // Slot i gets the manager's user i; slots past the user count keep a null user.
                for (int i = 0; i < iSize; ++i)
                {
                    PlayerUnits[i].user = Singleton<PvPStageManager>.instance._listPlayerUser[i];
                }

                iSize = Singleton<PvPStageManager>.instance._listEnemyUser.Count;
                for (int i = 0; i < iSize; ++i)
                {
                    EnemyUnits[i].user = Singleton<PvPStageManager>.instance._listEnemyUser[i];
                }
            }

            InitName();
        }

        void InitName()
        {
            // A slot with no user has its name, name background and both HP images hidden.
            for (int i = 0; i < 4; ++i)
            {
                if (PlayerUnits[i].user != null)
                {
                    string unitName = Singleton<TableManager>.instance.language.GetLanguage(PlayerUnits[i].user.playerUnitData.UnitName);
                    PlayerUnits[i].UnitName.text = unitName;
                }
                else
                {
                    PlayerUnits[i].UnitName.gameObject.SetActive(false);
                    PlayerUnits[i].NameBG.gameObject.SetActive(false);
                    PlayerUnits[i].RtfHPImageBG.gameObject.SetActive(false);
                    PlayerUnits[i].RtfHPImage.gameObject.SetActive(false);
                }

                if (EnemyUnits[i].user != null)
                {
                    string unitName = Singleton<TableManager>.instance.language.GetLanguage(EnemyUnits[i].user.playerUnitData.UnitName);
                    EnemyUnits[i].UnitName.text = unitName;
                }
                else
                {
                    EnemyUnits[i].UnitName.gameObject.SetActive(false);
                    EnemyUnits[i].NameBG.gameObject.SetActive(false);
                    EnemyUnits[i].RtfHPImageBG.gameObject.SetActive(false);
                    EnemyUnits[i].RtfHPImage.gameObject.SetActive(false);
                }
            }
        }

        void Update()
        {
            for (int i = 0; i < 4; ++i)
            {
                if (PlayerUnits[i].user != null)
                {
                    // A maxHP of zero skips the update and leaves the bar at its last scale.
                    // Otherwise, for example, 45 of 60 HP gives a scale of 0.75.
                    if (PlayerUnits[i].user.maxHP != 0)
                    {
                        float fScale = (float)PlayerUnits[i].user.hp / (float)PlayerUnits[i].user.maxHP;
                        PlayerUnits[i].RtfHPImage.localScale = new Vector3(fScale, 1.0f, 1.0f);
                    }
                }
                else
                {
                    // Slots with no user get an empty bar and the death color on their name.
                    PlayerUnits[i].RtfHPImage.localScale = new Vector3(0.0f, 1.0f, 1.0f);
                    PlayerUnits[i].UnitName.color = _colorDeath;
                }

                if (EnemyUnits[i].user != null)
                {
                    if (EnemyUnits[i].user.maxHP != 0)
                    {
                        float fScale = (float)EnemyUnits[i].user.hp / (float)EnemyUnits[i].user.maxHP;
                        EnemyUnits[i].RtfHPImage.localScale = new Vector3(fScale, 1.0f, 1.0f);
                    }
                }
                else
                {
                    EnemyUnits[i].RtfHPImage.localScale = new Vector3(0.0f, 1.0f, 1.0f);
                    EnemyUnits[i].UnitName.color = _colorDeath;
                }
            }
        }
    }
}
