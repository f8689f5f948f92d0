/*
 * Lists two hangar modes with localized texts and forwards the chosen mode to the lobby's mode
 * switch. Show fills the entries and re-subscribes the select handler, removing it first so
 * repeated showing keeps one subscription; back returns to the lobby.
 */
using UnityEngine;
using TELRATO.UI;

namespace TELRATO.Contents.UI
{
    public class HangarModeSelectUI : Base<Panel_HangarModeSelectMenu>
    {
        public HangarModeSelectUI()
        {
            panelName = "ui_Panel_HangarModeSelectMenu";
            panelVRName = "ui_Panel_HangarModeSelectMenu_CURVED";
        }

        /// <summary>
        /// 페널 보이기
        /// </summary>
        public override void Show()
        {
            base.Show();
            if (_panel == null)
            {
                return;
            }

            SetData();

            _panel._onSelectMode -= OnModeSelectBtn;
            _panel._onSelectMode += OnModeSelectBtn;

            _panel.GoLastSibling();
        }

        /// <summary>
        /// 페널 감추기
        /// </summary>
        public override void Hide()
        {
            base.Hide();
        }

        private void SetData()
        {
            // Each of the two entries takes two language texts.
            _panel.Set(0, Singleton<TableManager>.instance.language.GetLanguage(104101), Singleton<TableManager>.instance.language.GetLanguage(104102));
            _panel.Set(1, Singleton<TableManager>.instance.language.GetLanguage(104103), Singleton<TableManager>.instance.language.GetLanguage(104104));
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

        /// <summary>
        /// The mode comes straight from the panel's event and is passed on unchanged.
        /// </summary>
        public void OnModeSelectBtn(EGameMode mode)
        {
            TSingleton<ContentsManager>.instance._tmpLobbyUI.ChangeMode(mode);
        }
    }
}
