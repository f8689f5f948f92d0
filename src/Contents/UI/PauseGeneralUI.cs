/*
 * Pause page for sound, music and control mode. Show pauses the game, turns the stored volumes
 * into button indices, narrows the camera to UI layers and copies the pause main page's VR
 * placement. Volume buttons store index times 20 and pass it to SoundManager. The arcade and
 * simulation buttons switch the input device, rebind commands to the current player and rebuild
 * its active skill, then open a popup. Back closes any popup, hides the page, saves options and
 * reopens the pause main page.
 */
using UnityEngine;
using TELRATO;
using TELRATO.Input.Device;

namespace TELRATO.Contents.UI
{
    public class PauseGeneralUI : TELRATO.UI.Base<Panel_PauseGeneral>
    {
        private int _orgCullingMask;
        private int iLayerMask;
        public PauseGeneralUI()
        {
            panelName = "Panel_PauseGeneral";
            panelVRName = "ui_Panel_PauseGeneral_WS";
            iLayerMask = (1 << LayerMask.NameToLayer("WS UI") | 1 << LayerMask.NameToLayer("WS UI CORVED") | 1 << LayerMask.NameToLayer("Ignore Raycast"));
        }

        #region override
        public override void OnLoadPanel()
        {
            base.OnLoadPanel();

            _panel._onSoundBtn += OnSound;
            _panel._onBgmBtn += OnBGM;
            _panel._onArcadeBtn += OnArcadeBtn;
            _panel._onSimulationBtn += OnSimulationBtn;
        }

        #region Show & Hide
        public override void Show()
        {
            base.Show();

            AnalysisController.instance.LogScreen(AnalysisController.EScreen.InGame_Pause_General);

            GameEnviroment.instance.isPauseGame = true;
            
            // Integer division by 20, raised to 1 for any nonzero volume below 20: 60 gives 3, 15
            // gives 1, and 0 stays 0.
            int volume = OptionMgr.instance.MusicVolume / 20;
            if (volume == 0 && OptionMgr.instance.MusicVolume > 0)
                volume = 1;
            _panel.SelectBGM(volume);

            volume = OptionMgr.instance.SoundVolume / 20;
            if (volume == 0 && OptionMgr.instance.SoundVolume > 0)
                volume = 1;

            _panel.SelectSound(volume);

            _panel.SelectableBaseObj();
            _panel.GoLastSibling();

            //backup culling mask
            _orgCullingMask = Camera.main.cullingMask;
            Camera.main.cullingMask = iLayerMask;
            Camera.main.clearFlags = CameraClearFlags.SolidColor;

            // Copies the pause main page's VR_POS, so that page's placement must already be set.
            UpdatePanelPosition();

            _panel.RefreshToggle();

        }

        public void UpdatePanelPosition()
        {
            // The root is reset first; with no player the panel is left at this reset pose.
            _panel.transform.localPosition = Vector3.zero;
            _panel.transform.localRotation = Quaternion.identity;

            if (GameManager.Player == null)
                return;
            var vrPos_General = Utility.SearchHierarchyForTransform(_panel.transform, "VR_POS");
            var vrPos_Main = ContentsManager.instance._pauseMainUI.GetTransformVrPos();

            // World position and rotation are copied, so both pause pages sit at the same spot.
            vrPos_General.position = vrPos_Main.position;
            vrPos_General.rotation = vrPos_Main.rotation; 
        }

        public override void Hide()
        {
            base.Hide();

           GameEnviroment.instance.isPauseGame = false;

            //restore culling mask
            Camera.main.cullingMask = _orgCullingMask;
            Camera.main.clearFlags = CameraClearFlags.Skybox;
        }
        #endregion

        public override void OnLast()
        {
            CommandManager.instance.UIInput(true, true, false);
            CommandManager.instance.UIOption(false);
        }
        #endregion
        #region event

        public override bool OnBack()
        {
            // The popup is closed before the page hides; options are saved before returning to the
            // main page.
            _panel.HidePopup();

            Hide();

            OptionMgr.instance.OnChangeOption();
            ContentsManager.instance._pauseMainUI.ShowFromBack();

            return false;
        }

        public override bool OnOK()
        {
            // An open popup is dismissed before the base OK handling runs.
            if (_panel.IsPopup())
            {
                _panel.HidePopup();
            }

            return base.OnOK();
        }
        #endregion

        #region private
        private void OnSoundSlide(float value)
        {
            OptionMgr.instance.SoundVolume = System.Convert.ToInt32(value);
            SoundManager.instance.SetVolumePer(EAudioGroup.Sound, OptionMgr.instance.SoundVolume);
        }

        private void OnSound(int index, bool selected)
        {
            if (selected)
            {
                // Button index maps to volume in steps of 20: index 3 stores 60, which Show turns
                // back into index 3.
                OptionMgr.instance.SoundVolume = index * 20;
                OptionMgr.instance.OnChangeOption();
                SoundManager.instance.SetVolumePer(EAudioGroup.Sound, OptionMgr.instance.SoundVolume);
                _panel.OnClickSound();
            }
        }

        private void OnBGM(int index, bool selected)
        {
            if (selected)
            {
                OptionMgr.instance.MusicVolume = index * 20;
                OptionMgr.instance.OnChangeOption();
                SoundManager.instance.SetVolumePer(EAudioGroup.Music, OptionMgr.instance.MusicVolume);
                _panel.OnClickSound();
            }
        }

        private void OnArcadeBtn()
        {
            // SetCommand and CreateActiveSkill run after the device switch, so both see the newly
            // selected device.
            InputManager.instance.SetInputDevice(EType.Daydream_v2);
            _panel.RefreshToggle();
            CommandManager.instance.SetCommand(GameManager.instance.GetCurPlayer());
            GameManager.instance.GetCurPlayer().CreateActiveSkill();
            // OnLast is called directly to reapply this page's UIInput and UIOption settings after
            // the rebinding.
            OnLast();
            _panel.ShowArcadePopup();
        }

        private void OnSimulationBtn()
        {
            InputManager.instance.SetInputDevice(EType.Daydream);
            _panel.RefreshToggle();
            CommandManager.instance.SetCommand(GameManager.instance.GetCurPlayer());
            GameManager.instance.GetCurPlayer().CreateActiveSkill();
            OnLast();
            _panel.ShowSimulationPopup();
        }

        #endregion
    }
}
