/*
 * Opens or closes the pause menu from the option button. On the Daydream_v2 controller the button
 * must be held for UIManager's pause command time; on other devices the press acts at once.
 * DoPause toggles the pause main UI unless a result screen, the shutter or a closing cockpit
 * shutter is in the way.
 */
using UnityEngine;

namespace TELRATO.Command
{
	public class UIOptionCommand : UICommand
	{
		/// <summary>
		/// Time the button has been held on Daydream_v2; reset on both press and release.
		/// </summary>
		protected float _elapsedTime;
		/// <summary>
		/// Required hold time, read once from UIManager when the command is constructed.
		/// </summary>
		protected float _time;

		/// <summary>
		/// Set when DoPause runs, so one long hold toggles the menu only once until release.
		/// </summary>
		protected bool bRun;

		public UIOptionCommand(TELRATO.Input.ECommand value)
		{
			_keyValue = (int)value;
			_time = UIManager.instance.PauseCommandTime();
		}

		public override void ButtonDown()
		{
			if(TELRATO.Input.InputManager.instance.GetCurrentType() == TELRATO.Input.Device.EType.Daydream_v2)
			{
				_elapsedTime = 0;
				bRun = false;
				return;
			}

			DoPause();
		}

		public override void Button()
		{
			// No time accumulates while the game is paused, so the hold timer stalls.
			if(TSingleton<GameEnviroment>.instance.isPauseGame)
			{
				return;
			}

			if(TELRATO.Input.InputManager.instance.GetCurrentType() == TELRATO.Input.Device.EType.Daydream_v2)
			{
				_elapsedTime += Time.deltaTime;
			}
			else
			{
				return;
			}

			// Example: with _time 1.0 at 60 fps, DoPause fires on about the 60th held frame and
			// not again until ButtonUp clears bRun.
			if (_elapsedTime < _time || bRun)
			{
				return;
			}

			DoPause();
		}

		public override void ButtonUp()
		{
			_elapsedTime = 0;
			bRun = false;
		}

		private void DoPause()
		{
			// Set before the guards, so even a blocked attempt uses up this hold's single try.
			bRun = true;

			TELRATO.Scene.Play play = GameObject.FindObjectOfType<TELRATO.Scene.Play>();
			if (play != null)
			{
                if(TSingleton<ContentsManager>.instance._inGameResultUI.IsVisible())
				{
					return;
				}

				if(TSingleton<ContentsManager>.instance._shutterUI != null && 
				   TSingleton<ContentsManager>.instance._shutterUI.IsVisible())
				{
					return;
				}

                if ( (GameManager.instance.StageType != EStageType.Special) &&
                    GameManager.Player != null && 
                    GameManager.Player._cockpitShutter != null && 
                    GameManager.Player._cockpitShutter.IsClosing())
                {
                    return;
                }

                if (TSingleton<ContentsManager>.instance._pauseMainUI.IsVisible())
                {
                    TSingleton<ContentsManager>.instance._pauseMainUI.OptionHide();
                }
                else
                {
                    TSingleton<ContentsManager>.instance._pauseMainUI.Show();

                    WeaponManager manager = GameManager.instance.GetCurWeaponManager();
                    if (manager != null)
                    {
                        manager.AllWeaponsHoldFire();
                    }
                }
            }
		}
	}
}
