/*
 * Runs the in-game pause menu. Show pauses the game, zeroes input, hides the in-game UI, closes
 * the cockpit shutter, and makes the main camera render only the world-space UI layers after
 * saving its culling mask. Back steps from a sub-state to the menu state, and from the menu state
 * it hides the panel and restores options, in-game UI and shutter. Exit goes through a confirm
 * state, then the loading effect, then a scene change to the lobby.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TELRATO;
using TELRATO.Scene;

using TELRATO.UI;

namespace TELRATO.Contents.UI
{
	public class PauseMainUI : TELRATO.UI.Base<Panel_PauseMain>
	{
		/// <summary>
		/// _fElapsedTime starts above 0.15, so no repositioning happens until Show or a recenter
		/// resets it; after that, the panel follows the view for 0.15 seconds.
		/// </summary>
		private const float _fUpdateTime = 0.15f;
		private float _fElapsedTime = 10f;

		protected bool _isTutorial;
		public PauseMainUI()
		{
			this.panelName = "ui_Panel_PauseMain";
			this.panelVRName = "ui_Panel_PauseMain_WS";
			// Show and ShowFromBack put this mask on the main camera so only these UI layers
			// render while paused.
			iLayerMask = (1 << LayerMask.NameToLayer("WS UI")) | (1 << LayerMask.NameToLayer("WS UI CORVED")) | (1 << LayerMask.NameToLayer("Ignore Raycast")); //GUI, Ignore Raycast, WS UI
		}

        public override void OnLoadPanel()
        {
            base.OnLoadPanel();
            //- Event Listner
            _panel._startEffectEnd -= OnStartEffectEnd;
            _panel._startEffectEnd += OnStartEffectEnd;
            _panel._generalBtn -= OnGeneralBtn;
            _panel._generalBtn += OnGeneralBtn;
            _panel._controlBtn -= OnControlBtn;
            _panel._controlBtn += OnControlBtn;
            _panel._exitBtn -= OnExitBtn;
            _panel._exitBtn += OnExitBtn;
            _panel._exitYesBtn -= OnExitYesBtn;
            _panel._exitYesBtn += OnExitYesBtn;
            _panel._exitNoBtn -= OnExitNoBtn;
            _panel._exitNoBtn += OnExitNoBtn;
            _panel._backBtn -= OnBackBtn;
            _panel._backBtn += OnBackBtn;
        }

        public override void OnLast()
        {
            CommandManager.instance.UIInput(true, true, true);
            CommandManager.instance.UIOption(true);
        }

        public override bool OnBack()
        {
            OnBackBtn();
            return false;
        }

        public override void Show()
        {
            base.Show();
            // The tutorial's visibility at pause time is kept for OptionHide, which passes it to
            // the shutter UI.
            _isTutorial = ContentsManager.instance._tutorialUI.IsVisible();
            GameEnviroment.instance.isPauseGame = true;
            InputManager.instance.UpdateProcess();
            InputManager.instance.RunGameCommandExecuteValueZero();
            CommandManager.instance.SelectWeaponUI();
            ContentsManager.instance._inGameUI.Hide();
        
            if(GameManager.instance.GetCurPlayer()._cockpitShutter != null)
            {
                GameManager.instance.GetCurPlayer()._cockpitShutter.SetState(CockpitShutter.STATE.CLOSE);
            }
            // The mask is saved before it is overwritten, because Hide writes _orgCullingMask
            // back.
            _orgCullingMask = Camera.main.cullingMask;
            Camera.main.cullingMask = iLayerMask;
            Camera.main.clearFlags = CameraClearFlags.SolidColor;
            ExitYes = false;
            _panel.SetStartState();
            if(_panel != null)
            {
                _panel.GoLastSibling();

            }
            _fElapsedTime = 0;

            //Cross키 및 정보창 띄우기
            Framework.instance.SetActiveControllerUI(true);
            Framework.instance.SetInverseController(true);
        }
        //땜빵 코드
        public void UpdatePanelPosition()
        {
            // Forward is the camera direction flattened onto the horizontal plane, so looking up
            // or down does not tilt the panel. VR_POS goes 450 units out and faces a point 500
            // units out on the same line; for example, a camera at the origin facing +X gives
            // (450, 0, 0).
            if (_panel == null)
                return;

            _panel.transform.localPosition = Vector3.zero;
            _panel.transform.localRotation = Quaternion.identity;

            if (GameManager.Player == null)
                return;

            Transform VrTransform = Camera.main.transform;
            Vector3 Forward = new Vector3(VrTransform.forward.x, 0f, VrTransform.forward.z).normalized;
            vrPos = Utility.SearchHierarchyForTransform(_panel.transform, "VR_POS");
            vrPos.transform.position = VrTransform.transform.position + Forward * 450f;
            vrPos.transform.LookAt(VrTransform.transform.position + Forward * 500f);
        }

        public void ShowFromBack()
        {
            // Unlike Show, this skips the input reset, shutter and reposition timer, and opens
            // straight in the menu state.
            base.Show();
            ExitYes = false;
            GameEnviroment.instance.isPauseGame = true;
            ContentsManager.instance._inGameUI.Hide();
            if (CameraManager.IsExist())
            {
            }
            _orgCullingMask = Camera.main.cullingMask;
            Camera.main.cullingMask = iLayerMask;
            Camera.main.clearFlags = CameraClearFlags.SolidColor;
            _panel.SetMenuState();
        }

        public override void Hide()
        {
            base.Hide();
            GameEnviroment.instance.isPauseGame = false;
            // Special stages skip the movement reset; on other stages the player's movement is
            // cast to VRMovement and zeroed.
            if (GameManager.instance.StageType != EStageType.Special)
            {
                VRMovement vRMovement = (VRMovement)GameManager.Player.movement;
                if (vRMovement != null)
                    vRMovement.Zero();
            }
            // While the loading UI is visible, the camera mask and clear flags are left as they
            // are.
            if (!ContentsManager.instance._loadingUI.IsVisible())
            {
                Camera.main.cullingMask = _orgCullingMask;
                Camera.main.clearFlags = CameraClearFlags.Skybox;
            }
        }

        /// <summary>
        /// From the menu state this closes the pause through the shutter UI and sets isPauseGame
        /// back to true after Hide cleared it; from any other state it returns to the menu.
        /// </summary>
        public void OptionHide()
        {
            if (_panel.IsMenuState())
            {
                Hide();
                ContentsManager.instance._inGameUI.Show();
                ContentsManager.instance._shutterUI.ShowFromPause(_isTutorial);
                GameEnviroment.instance.isPauseGame = true;
            }
            else
                _panel.SetMenuState();
        }
        
        private int _orgCullingMask;
		private int iLayerMask;

        private Transform vrPos;

        private void OnStartEffectEnd()
        {
            _panel.SetMenuState();
        }

        /// <summary>
        /// Hide runs before the sub-menu opens, which also restores the camera mask and clears
        /// isPauseGame.
        /// </summary>
        private void OnGeneralBtn()
        {
            Hide();

            ContentsManager.instance._pauseGeneralUI.Show();
        }

        private void OnControlBtn()
        {
            Hide();

            switch (Framework.instance._platform)
            {
                case Framework.Platform.Mobile:
                    {
                        ContentsManager.instance._pauseControlUI.Show();
                    }
                    break;
                case Framework.Platform.GearVR:
                case Framework.Platform.Daydream:
                    {
                        ContentsManager.instance._controlDescUI.Show();
                    }
                    break;
                case Framework.Platform.PS4VR:
                case Framework.Platform.XBox:
                    break;
            }
        }

        public override void UpdateFromPanel()
        {
            // A controller recenter restarts the reposition window so the panel moves to the new
            // view.
            if (GvrController.Recentered)
                _fElapsedTime = 0;

            if (_fElapsedTime < _fUpdateTime)
            {
                UpdatePanelPosition();
                _fElapsedTime += Time.deltaTime;
            }            
        }
        
        private void OnExitBtn()
        {
            _panel.SetExitState();
        }

        private bool ExitYes = false;
        private void OnExitYesBtn()
        {
            // Once ExitYes is set, OnOK returns without calling the base handler, so OK presses
            // during the exit effect do nothing.
            ExitYes = true;

            EventSystem.current.GetComponent<EventSystem>().SetSelectedGameObject(null);
            CommandManager.instance.ResetKeyList();
            ContentsManager.instance._missionUI.Clear();
            // When the effect ends, OnEffectEnd hides this panel and loads the lobby scene.
            ContentsManager.instance._loadingUI.ShowEffect(OnEffectEnd, true);
        }

        public override bool OnOK()
        {
            if (ExitYes == false)
                base.OnOK();
            return true;
        }

        private void OnEffectEnd()
        {
            Hide();
            IXRENIXSceneManager.instance.ChangeScene(TELRATO.Scene.EType.Lobby, true);
        }

        private void OnExitNoBtn()
        {
            _panel.SetMenuState();
        }
        
        private void OnBackBtn()
        {
            // From the menu state this resumes play: options reapply the current input type, the
            // battle UI and adjust panel come back, and the shutter opens. Any other state returns
            // to the menu.
            if (_panel.IsMenuState())
            {
                Hide();
                if (OptionMgr.IsExist())
                {
                    OptionMgr.instance.ControlType = GameManager.instance._eInputType;
                    OptionMgr.instance.OnChangeOption();
                }
                if(InGameUI.IsExist())
                {
                    InGameUI.instance.BattleUIVisible = true;
                    if (InGameUI.adjustUI != null)
                        InGameUI.adjustUI.OnAdjustPanel();
                }
                ContentsManager.instance._inGameUI.Show();
                if(GameManager.instance.GetCurPlayer()._cockpitShutter != null)
                {
                    GameManager.instance.GetCurPlayer()._cockpitShutter.SetState(CockpitShutter.STATE.OPEN);
                }
                GameEnviroment.instance.isPauseGame = false;
            }
            else
                _panel.SetMenuState();
        }

        /// <summary>
        /// Returns the VR_POS found by the last UpdatePanelPosition; it stays null until that
        /// method has run with a player present.
        /// </summary>
        public Transform GetTransformVrPos()
        {
            return vrPos;
        }
	}
}
