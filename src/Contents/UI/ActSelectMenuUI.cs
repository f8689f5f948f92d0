/*
 * Wraps the act selection panel. On show it asks the stage data for the active difficulty of acts
 * 1 and 2 and passes each pair to the panel, and back returns the lobby to lobby mode.
 */
namespace TELRATO.Contents.UI
{
    /// <summary>
    /// 액트 선택 메뉴 UI.
    /// </summary>
    public class ActSelectMenuUI : TELRATO.UI.Base<Panel_ActSelectMenu>
    {
        public ActSelectMenuUI() : base()
        {
            this.panelName = string.Empty;
            this.panelVRName = "ui_Panel_ActSelectMenu_CURVED";
        }

        public override void Show()
        {
            base.Show();
            if (this._panel == null)
                return;
            // Acts are numbered from 1, so loop indexes 0 and 1 map to acts 1 and 2.
            for(int i = 0; i < 2; i++)
            {
                int difficulty = Singleton<UserData>.instance.Stage.GetDifficultyOfActiveAct(i + 1);
                this._panel.UpdateData((i + 1), difficulty);
            }
        }

        public override void OnLast()
        {
            TSingleton<CommandManager>.instance.UIInput(false, true, false);
        }
        public override bool OnBack()
        {
            base.OnBack();
            TSingleton<ContentsManager>.instance._tmpLobbyUI.ChangeMode(EGameMode.lobby);

            return false;
        }
    }
}
