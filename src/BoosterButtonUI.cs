/*
 * Boost button and gauge. While user control is on, each Update takes the engine manager from the
 * player, or in PVP stages from the current PvP user. It then sends Boost Down every frame while
 * the button is held and a single Boost Up after release. It also fills the gauge with current
 * over maximum boost power. The button handlers do nothing until an engine manager is known. In
 * Special stages the button and gauge are hidden at start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	public class BoosterButtonUI : MonoBehaviour
	{
		public GameObject			BoostGagePanel;
		public Image				BoostGage;
		public Image				ButtonImg;
		public Sprite				Normal;
		public Sprite				Push;
		public Sprite				Disable;

		public Image				_effectImage;
		float						_fEffectTime;

		bool						_bButton = false;
		EngineMgr					_engineMgr;
		/// <summary>
		/// False while the button is held; set once the Up command has been sent, so Up goes out
		/// only once per release.
		/// </summary>
		bool						_inputCommand;

		void Start()
		{
			if ( CampaignManager.instance.StageType == EStageType.Special )
			{
				BoostGagePanel.SetActive(false);
				gameObject.SetActive(false);
			}
		}

		void Update()
		{
			if (null != GameManager.instance)
			{
				if (GameManager.instance._bUserControl == true)
				{
					if (CampaignManager.instance.StageType != EStageType.PVP)
					{
						if (GameManager.Player != null && GameManager.Player._engineMgr != null)
						{
							_engineMgr = GameManager.Player._engineMgr;
						}
					}
					else
					{
						if (PvPStageManager.instance._curUser != null)
						{
							User user = PvPStageManager.instance._curUser;
							if (user._engineMgr != null)
							{
								_engineMgr = user._engineMgr;
							}
						}
					}
				}
			}

			if (_engineMgr != null)
			{
				if (_engineMgr != null)
				{
					if (_bButton == true)
					{
						// Down is sent every frame while held, not only on the press.
						_inputCommand = false;
						InputManager.instance.SetUIInputCommand(TELRATO.Input.ECommand.Boost, 1.0f, TELRATO.Input.Device.EButtonStatus.Down);
					}
					else
					{
						if ( _inputCommand == false )
						{
							InputManager.instance.SetUIInputCommand(TELRATO.Input.ECommand.Boost, 0.0f, TELRATO.Input.Device.EButtonStatus.Up);
							_inputCommand = true;
						}
					}
				}

				if (BoostGage != null)
				{
					float fcurpower = _engineMgr.curboostpower;
					float fmaxpower = _engineMgr.boostpowermax;
					// A maximum of zero leaves the gauge unchanged instead of dividing by zero;
					// for example, 30 of 120 fills it to 0.25.
					if (fmaxpower > 0.0f)
						BoostGage.fillAmount = fcurpower / fmaxpower;
				}
			}

			/// effect check
			UpdateEffect();
		}

		public void SetBoosterParts(EngineMgr EngineMgr)
		{
			_engineMgr = EngineMgr;
		}

		/// <summary>
		/// A pointer leaving the button counts as a release.
		/// </summary>
		public void OnButtonExit()
		{
			if (_engineMgr == null)
				return;

			_bButton = false;
		}

		public void OnButtonDown()
		{
			if (_engineMgr == null)
				return;

			_bButton = true;
		}

		public void OnButtonUp()
		{
			if (_engineMgr == null)
				return;

			_bButton = false;
		}

		public void SetEffect(float fTime)
		{
			_fEffectTime = fTime;
		}

		public void UpdateEffect()
		{
			if (_fEffectTime > 0.0f)
			{
				_fEffectTime -= Time.deltaTime;

				if (_fEffectTime < 0.0f)
					_fEffectTime = 0.0f;

				// Same blinking as the analog stick: the state alternates every 0.3 s of remaining
				// time and ends hidden at 0.
				int mod = (int)(_fEffectTime * 100.0f) / 30;
				if (mod % 2 == 0)
				{
					if (_effectImage.gameObject.activeSelf == true)
						_effectImage.gameObject.SetActive(false);
				}
				else
				{
					if (_effectImage.gameObject.activeSelf == false)
						_effectImage.gameObject.SetActive(true);
				}
			}
		}
	}
}
