/*
 * Shows a PvP kill feed of up to three rows, each reading attacker name, icon and victim name.
 * AddKillData stamps each kill with Time.time and keeps only the newest three. Every frame
 * UpdateUI drops entries older than three seconds and lays out one row per remaining entry, sized
 * to its text and colored by which side attacked. It also disables the widgets of unused rows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    /// <summary>
    /// One kill-feed entry: _fTime is the Time.time when it was added, and _bPlayerAttack selects
    /// the player colors for the attacker.
    /// </summary>
    public class PvPKillData
    {
        public float _fTime = 0.0f;
        public bool _bPlayerAttack = false;
        public string _strAttackUnitName = string.Empty;
        public string _strDeathUnitName = string.Empty;
    }

    public class PvPKillInfoUI : MonoBehaviour
    {
        public Text[] _aAttackUnitText = new Text[3];
        public Shadow[] _aAttackUnitShadow = new Shadow[3];
        public Image[] _aImage = new Image[3];
        public Text[] _aDeathUnitText = new Text[3];
        public Shadow[] _aDeathUnitShadow = new Shadow[3];

        /// <summary>
        /// Ordered oldest first; row j shows entry j.
        /// </summary>
        List<PvPKillData> _listKillData = new List<PvPKillData>();

        public Color _colorPlayer = new Color();
        public Color _colorPlayerShadow = new Color();
        public Color _colorEnemy = new Color();
        public Color _colorEnemyShadow = new Color();

        void Start()
        {
            // All rows start hidden until a kill is added.
            for (int i = 0; i < 3; ++i)
            {
                if (_aAttackUnitText[i].enabled == true)
                {
                    _aAttackUnitText[i].enabled = false;
                }

                if (_aImage[i].enabled == true)
                {
                    _aImage[i].enabled = false;
                }

                if (_aDeathUnitText[i].enabled == true)
                {
                    _aDeathUnitText[i].enabled = false;
                }
            }
        }

        void Update()
        {
            UpdateUI();
        }

        void UpdateUI()
        {
            // Stepping i back after RemoveAt keeps the loop from skipping the entry that shifted
            // into slot i.
            for (int i = 0; i < _listKillData.Count; ++i)
            {
                float fTime = Time.time - _listKillData[i]._fTime;
                if (fTime > 3.0f)
                {
                    _listKillData.RemoveAt(i);
                    --i;
                    continue;
                }
            }

            int j = 0;
            for (; j < _listKillData.Count; ++j)
            {
                _aDeathUnitText[j].text = _listKillData[j]._strDeathUnitName;
                // Each text box gets its preferred width plus 4. The icon's x is minus the victim
                // width, and the attacker text's x is the icon's x minus the icon width. For
                // example, a victim width of 80 and an icon width of 30 put the icon at -80 and
                // the attacker at -110.
                float fWidth = _aDeathUnitText[j].preferredWidth + 4;
                Vector2 v2Size = _aDeathUnitText[j].rectTransform.sizeDelta;
                v2Size.x = fWidth;
                _aDeathUnitText[j].rectTransform.sizeDelta = v2Size;

                Vector2 v2Position = _aImage[j].rectTransform.anchoredPosition;
                v2Position.x = -fWidth;
                _aImage[j].rectTransform.anchoredPosition = v2Position;

                _aAttackUnitText[j].text = _listKillData[j]._strAttackUnitName;
                float fWidth2 = _aAttackUnitText[j].preferredWidth + 4;
                Vector2 v2Size2 = _aAttackUnitText[j].rectTransform.sizeDelta;
                v2Size2.x = fWidth2;
                _aAttackUnitText[j].rectTransform.sizeDelta = v2Size2;
                Vector2 v2Position2 = _aAttackUnitText[j].rectTransform.anchoredPosition;
                v2Position2.x = v2Position.x - _aImage[j].rectTransform.sizeDelta.x;
                _aAttackUnitText[j].rectTransform.anchoredPosition = v2Position2;

                // Attacker and victim always take opposite team colors and shadow colors.
                if (_listKillData[j]._bPlayerAttack)
                {
                    _aAttackUnitText[j].color = _colorPlayer;
                    _aAttackUnitShadow[j].effectColor = _colorPlayerShadow;

                    _aDeathUnitText[j].color = _colorEnemy;
                    _aDeathUnitShadow[j].effectColor = _colorEnemyShadow;
                }
                else
                {
                    _aAttackUnitText[j].color = _colorEnemy;
                    _aAttackUnitShadow[j].effectColor = _colorEnemyShadow;

                    _aDeathUnitText[j].color = _colorPlayer;
                    _aDeathUnitShadow[j].effectColor = _colorPlayerShadow;
                }

                // The enabled flags are written only when they change.
                if (_aAttackUnitText[j].enabled == false)
                {
                    _aAttackUnitText[j].enabled = true;
                }
                if (_aImage[j].enabled == false)
                {
                    _aImage[j].enabled = true;
                }
                if (_aDeathUnitText[j].enabled == false)
                {
                    _aDeathUnitText[j].enabled = true;
                }
            }

            // j carries on from the used row count, so every row from there up to the third is
            // hidden.
            for (; j < 3; ++j)
            {
                if (_aAttackUnitText[j].enabled == true)
                {
                    _aAttackUnitText[j].enabled = false;
                }

                if (_aImage[j].enabled == true)
                {
                    _aImage[j].enabled = false;
                }

                if (_aDeathUnitText[j].enabled == true)
                {
                    _aDeathUnitText[j].enabled = false;
                }
            }
        }

        public void AddKillData(bool bAttackPlayer, string strAttackUnitName, string strDeathUnitName)
        {
            PvPKillData data = new PvPKillData();

            data._strAttackUnitName = strAttackUnitName;
            data._strDeathUnitName = strDeathUnitName;
            data._fTime = Time.time;
            data._bPlayerAttack = bAttackPlayer;

            _listKillData.Add(data);

            // Trims from the front, so a fourth kill pushes out the oldest one.
            if (_listKillData.Count > 3)
            {
                int iRemoveCount = _listKillData.Count - 3;
                for (int j = 0; j < iRemoveCount; ++j)
                {
                    _listKillData.RemoveAt(0);
                }
            }
        }
    }
}
