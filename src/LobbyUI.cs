/*
 * Runs the lobby screen as a FrontEndUIBase. Initialize deactivates this object and shows the
 * lobby panels held by ContentsManager, Close hides them, and UpdateEffect passes the colour delta
 * on to most of those panels. The sub menu is loaded on every Initialize but is shown only when
 * its keep flag is set. A main button click turns the button index into an EGameMode and hands it
 * to the lobby panel's ChangeMode.
 */
using UnityEngine;
using System.Collections; using System.Collections.Generic;

namespace TELRATO
{
	public class LobbyUI : FrontEndUIBase
	{
		public string _musicPath = "Sound/Music/LobbyMusic";

		void Start()
		{
            // Hides the child named TopLeft if the hierarchy has one; if there is no such child,
            // nothing happens.
            Transform _goTopLeft = Utility.SearchHierarchyForTransform(transform, "TopLeft");
            if( _goTopLeft != null )
            {
                if( _goTopLeft.gameObject.activeSelf )
                    _goTopLeft.gameObject.SetActive(false);
            }
		}

		public override void Initialize()
		{
			base.Initialize();

			// This object itself is turned off; what the user sees afterwards are the
			// ContentsManager panels shown below.
			gameObject.SetActive(false);

			ContentsManager.instance._tmpLobbyUI.Show();
			ContentsManager.instance._controllerInfoUI.Show();
			ContentsManager.instance._navigationMenuUI.Show();
			ContentsManager.instance._gunshipInfoUI.Show();
			ContentsManager.instance._userInfoUI.Show();
			ContentsManager.instance._gunshipSelectUI.Show();
			ContentsManager.instance._subMenuUI.Load();

            if( ContentsManager.instance._subMenuUI._subMenuKeep )
            	ContentsManager.instance._subMenuUI.Show();
		}

		public override void Close()
		{
			ContentsManager.instance._subMenuUI.Hide();
			ContentsManager.instance._tmpLobbyUI.Hide();
			ContentsManager.instance._controllerInfoUI.Hide();
			ContentsManager.instance._navigationMenuUI.Hide();
			ContentsManager.instance._gunshipInfoUI.Hide();
			ContentsManager.instance._userInfoUI.Hide();
			ContentsManager.instance._subMenuUI.Hide();
			ContentsManager.instance._gunshipSelectUI.Hide();
		}

		public override void UpdateEffect(float colorDelta)
		{
			ContentsManager.instance._tmpLobbyUI.UpdateEffect(colorDelta);
			ContentsManager.instance._navigationMenuUI.UpdateEffect(colorDelta);
			ContentsManager.instance._gunshipInfoUI.UpdateEffect(colorDelta);
			ContentsManager.instance._userInfoUI.UpdateEffect(colorDelta);
			ContentsManager.instance._subMenuUI.UpdateEffect(colorDelta);
			ContentsManager.instance._gunshipSelectUI.UpdateEffect(colorDelta);
		}
		#region main button
		public void OnMainButtonClick(int index)
		{
			// Because the mode starts as lobby, COMBAT (index 0) and any index outside 0 to 4 both
			// request lobby mode.
			EGameMode mode = EGameMode.lobby;
			
			switch (index)
			{
				case 0:	// COMBAT
					{
						break;
					}
				case 1:	// PVP
				{
					// While offline, PVP returns before ChangeMode, so no mode change is requested
					// at all.
					if( !UserData.instance.Online )
						return;

					mode = EGameMode.pvp;
					break;
				}
				case 2: // HANGAR
					{
						mode = EGameMode.hangarMode;
						break;
					}
				case 3:	// FLIGHT ACADEMY
					{
						mode = EGameMode.gunshipTree;
						break;
					}
				case 4:	// MODULES
				{
					mode = EGameMode.module;
					break;
				}
				default:
					break;
			}

			ContentsManager.instance._tmpLobbyUI.ChangeMode(mode);
		}
		#endregion
	}
}
