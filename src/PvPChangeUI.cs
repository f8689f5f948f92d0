/*
 * Shows the PvP unit-change panel, with up to four slots for the player's units, each with a
 * localized name, an icon and an HP bar. Start copies the player list from the PvP stage manager
 * and fills the slots once; Update then rewrites the names and rescales the HP bars every frame.
 * Picking a unit or cancelling restores a time scale of 1 and hides the panel, ending the slow
 * motion started by the change button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class PvPChangeUI : MonoBehaviour
    {
        /// <summary>
        /// Back-image sprites by state: 0 for normal (OnExit, OnCancel), 1 for hover (OnEnter), 2
        /// for pressed (OnDown).
        /// </summary>
        public Sprite[] _aSpriteBack = new Sprite[3];

        public Text[] _aUnitName = new Text[4];
        public RectTransform[] _aRtfUnitHP = new RectTransform[4];
        public RectTransform[] _aRtfUnitHPBG = new RectTransform[4];
        public Image[] _aUnitImage = new Image[4];

        [HideInInspector]
        public List<User> _listPlayerUser = new List<User>();

        public Sprite[] UnitSprites = null;

        public Image _backImage = null;
        public Text _text = null;
        public Text _cancelText = null;

        void Start()
        {
            if (Singleton<PvPStageManager>.instance != null)
            {
                // AddRange copies the references into this list, so the User objects are shared
                // and their HP changes show up here.
                _listPlayerUser.AddRange(Singleton<PvPStageManager>.instance._listPlayerUser);

                InitUI();
            }
        }

        public void SetActive(bool bActive)
        {
            if (gameObject.activeSelf != bActive)
            {
                gameObject.SetActive(bActive);
            }
        }

        void InitUI()
        {
            // Slots beyond the player count, or holding a null user, have all their widgets
            // hidden.
            for (int i = 0; i < 4; i++)
            {
                if (i < _listPlayerUser.Count && _listPlayerUser[i] != null)
                {
                    string unitName = Singleton<TableManager>.instance.language.GetLanguage(_listPlayerUser[i].playerUnitData.UnitName);
                    _aUnitName[i].text = unitName;

                    // Icon is used as an index into UnitSprites.
                    if (UnitSprites[_listPlayerUser[i].playerUnitData.Icon] != null)
                    {
                        _aUnitImage[i].sprite = UnitSprites[_listPlayerUser[i].playerUnitData.Icon];
                    }
                }
                else
                {
                    _aUnitName[i].gameObject.SetActive(false);
                    _aRtfUnitHP[i].gameObject.SetActive(false);
                    _aRtfUnitHPBG[i].gameObject.SetActive(false);
                    _aUnitImage[i].gameObject.SetActive(false);
                }
            }
        }

        public void Update()
        {
            for (int i = 0; i < 4; i++)
            {
                if (i < _listPlayerUser.Count && _listPlayerUser[i] != null)
                {
                    string unitName = Singleton<TableManager>.instance.language.GetLanguage(_listPlayerUser[i].playerUnitData.UnitName);
                    _aUnitName[i].text = unitName;

                    // The HP bar's x scale is hp / maxHP; for example, 30 of 120 HP gives 0.25.
                    float fScale = (float)_listPlayerUser[i].hp / (float)_listPlayerUser[i].maxHP;
                    _aRtfUnitHP[i].localScale = new Vector3(fScale, 1.0f, 1.0f);
                }
                else
                {
                    // Empty slots keep a zero-width bar.
                    _aRtfUnitHP[i].localScale = new Vector3(0.0f, 1.0f, 1.0f);
                }
            }
        }

        public void OnClick(int iIndex)
        {
            // Hands the chosen slot index to the stage manager, then undoes the 0.1 time scale set
            // by the change button.
            Singleton<PvPStageManager>.instance.SelectUnit(iIndex);

            Time.timeScale = 1.0f;

            SetActive(false);
        }

        public void OnCancel()
        {
            _backImage.sprite = _aSpriteBack[0];

            Time.timeScale = 1.0f;

            SetActive(false);
        }

        public void OnEnter()
        {
            _backImage.sprite = _aSpriteBack[1];
        }

        public void OnExit()
        {
            _backImage.sprite = _aSpriteBack[0];
        }

        public void OnDown()
        {
            _backImage.sprite = _aSpriteBack[2];
        }
    }
}
