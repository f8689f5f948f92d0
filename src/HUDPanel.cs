/*
 * Binds the in-game HUD to the player's hit points each frame. Start caches the gunship's Unit,
 * resets the score text, hides InGameUI, seeds the HP text and then calls GameManager.InGameInit.
 * Update feeds the current HP into the animated text and into HPHult, reading the gunship Unit in
 * normal stages and the PvP stage manager's current user in PVP.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class HUDPanel : MonoBehaviour
    {
        public GameObject           _LeftTop;
        public GameObject           _boosterGage;
        public Text                 _hpText;
        public HPHult               hpHult;
        public BoosterButtonUI      boosterButton;
        public RadarUI              radarUI;
        public Text                 score;
		public GameObject 			_distinctHPPanel;
        
        private GameObject          _Gunship;
        private Unit                _unit;
        private readonly AnimationText _aniText = new AnimationText();
        private EngineMgr           _engineMgr;

        // Use this for initialization
        void Start()
        {
            _Gunship = GameManager.instance._gunshipObject;
            if (null != _Gunship)
            {
                _unit = _Gunship.GetComponent<Unit>();
            }

            score.text = "0";

            InGameUI.SetActiveUI(false);

            if (_unit != null)
            {
				// The HP text is the only text this panel adds to _aniText, which is why Update
				// addresses it as index 0.
				_aniText.AddText(_hpText, _unit.hp);
                _hpText.text = _unit.hp.ToString();
            }

            GameManager.instance.InGameInit();
        }

        // Update is called once per frame
        void Update()
        {
            if (null != GameManager.instance)
            {
                _aniText.UpdateTextAni();
        
                // In PVP the HP comes from the current PvP user instead of the cached gunship
                // Unit, and 0 is shown while there is no user.
                if (Singleton<CampaignManager>.instance.StageType != EStageType.PVP)
                {
                    // HP
                    if (null == _unit)
                    {
                        _aniText.AniText(0, 0);
                    }
                    else
                    {
                        _aniText.AniText(0, _unit.hp);

						if(hpHult != null)
						{
							// Forwarded every frame so HPHult can end its timed camera noise
							// effect.
							hpHult.UpdateHP(_unit.hp,_unit.maxHP);
						}
                    }
                }
                else
                {
                    if (null != Singleton<PvPStageManager>.instance)
                    {
                        User user = Singleton<PvPStageManager>.instance._curUser;

                        if (null != user)
                        {
                            _aniText.AniText(0, user.hp);
							if(hpHult != null)
							{
								hpHult.UpdateHP(user.hp,user.maxHP);
							}
                        }
                        else
                        {
                            _aniText.AniText(0, 0);
                        }
                    }
                }
            }
        }

        public void SetEngine(EngineMgr engineMgr)
        {
            _engineMgr = engineMgr;
            // The booster button is reached through InGameUI, not through the boosterButton field.
            InGameUI.boostbuttonUI.SetBoosterParts(_engineMgr);
        }
    }
}
