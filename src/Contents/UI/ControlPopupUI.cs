/*
 * Shows a popup for choosing between two control schemes, arcade and simulation, and for starting
 * a tutorial stage with the chosen scheme. ShowArcadePopup or ShowSimulationPopup fills the panel,
 * binds the panel's select button to the matching handler and records which variant is open.
 * OnTutorial later reads that record to pick the input device. Choosing a mode sets the input
 * device, closes this popup and reopens the options screen, as backing out does.
 */
using UnityEngine;

namespace TELRATO.Contents.UI
{
    public class ControlPopupUI : TELRATO.UI.Base<Panel_ControlPopup>
    {
        /// <summary>
        /// Read by OnTutorial: true selects Daydream_v2, and false selects Daydream, which is also
        /// what happens when neither popup has been opened yet.
        /// </summary>
        bool _isShowArcade = false;
        bool _isShowSimulation = false;

        public ControlPopupUI()
        {
            base.panelName = "Panel_ControlPopup";
            base.panelVRName = "ui_Panel_ControlPopup_CURVED";
            base.layerName = "Top";
        }

        public override void OnLoadPanel()
        {
            base.OnLoadPanel();

            // Removing before adding keeps the handler subscribed once even if the panel loads
            // again, and removing a handler that is not subscribed does nothing.
            base._panel._onTutorialBtn -= this.OnTutorial;
            base._panel._onTutorialBtn += this.OnTutorial;
        }

        public override void Show()
        {
            base.Show();

            UIManager.instance.SetVisibleLayer(false, _canvasType, "Default");
        }

        public override void OnLast()
        {
            base.OnLast();
            CommandManager.instance.UIInput(false, true);
        }

        public override bool OnBack()
        {
            Hide();

            ContentsManager.instance._optionUI.Show();

            return false;
        }

        public void ShowArcadePopup()
        {
            this._panel.ShowArcadePopup();

            // Both handlers are removed first, so the select button is bound only to the arcade
            // handler, whichever popup was open before.
            base._panel._onSelectBtn -= this.OnSelectSimulationMode;
            base._panel._onSelectBtn -= this.OnSelectArcadeMode;
            base._panel._onSelectBtn += this.OnSelectArcadeMode;

            _isShowArcade = true;
            _isShowSimulation = false;
        }

        public void ShowSimulationPopup()
        {
            this._panel.ShowSimulationPopup();

            base._panel._onSelectBtn -= this.OnSelectArcadeMode;
            base._panel._onSelectBtn -= this.OnSelectSimulationMode;
            base._panel._onSelectBtn += this.OnSelectSimulationMode;

            _isShowArcade = false;
            _isShowSimulation = true;
        }

        public void OnSelectArcadeMode()
        {
            InputManager.instance.SetInputDevice(Input.Device.EType.Daydream_v2);

            Hide();

            ContentsManager.instance._optionUI.Show();
        }

        public void OnSelectSimulationMode()
        {
            InputManager.instance.SetInputDevice(Input.Device.EType.Daydream);

            Hide();

            ContentsManager.instance._optionUI.Show();
        }

        public void OnTutorial()
        {
            if (_isShowArcade)
            {
                InputManager.instance.SetInputDevice(Input.Device.EType.Daydream_v2);
            }
            else
            {
                InputManager.instance.SetInputDevice(Input.Device.EType.Daydream);
            }

            // The tutorial starts as a campaign stage at episode 1, stage 1, difficulty 0, using
            // stage data looked up with the arguments 1 and 0, and it starts without the cutscene.
            CampaignManager.instance.isControlMode = true;

            CampaignManager.instance.episode = 1;
            CampaignManager.instance.stage = 1;
            CampaignManager.instance.difficulty = 0;

            CampaignManager.instance.stageBaseData =
                TableManager.instance.stagebaseTable.GetStageBaseData(1, 0);

            CampaignManager.instance.StageType = EStageType.Tutorial;

            ContentsManager.instance._missionSettingMenuUI.OnGameStartWithoutCutscene();
        }

       
    }
}
