/*
 * Wires the in-game pause button: pressing it pauses play, hides the battle UI and opens the pause
 * main UI.
 */
using UnityEngine;

namespace TELRATO.Contents.UI
{
    public class InGameMenuUI : TELRATO.UI.Base<Panel_InGameMenu>
    {
        public InGameMenuUI()
        {
            this.panelName = "Panel_InGameMenu";
        }

        public override void OnLoadPanel()
        {
            base.OnLoadPanel();

            // Removing before adding keeps a single subscription even if the panel loads again.
            _panel._pauseBtn -= OnPauseBtn;
            _panel._pauseBtn += OnPauseBtn;
        }

        void OnPauseBtn()
        {
            TSingleton<GameEnviroment>.instance.isPauseGame = true;

            Singleton<InGameUI>.instance.BattleUIVisible = false;
            TSingleton<ContentsManager>.instance._pauseMainUI.Show();
        }
    }
}
