/*
 * Popup panel showing the name, model and icon of the gunship currently selected in user data. The
 * values are looked up in the player unit table and localized, and showing the panel also sets UI
 * input.
 */
using TELRATO.UI;
using UnityEngine;
using TELRATO.Input;

namespace TELRATO
{
    namespace Contents
    {
        namespace UI
        {
            public class StageSelectGunshipInfoUI : TELRATO.UI.Base<Panel_StageSelectGunshipInfo>
            {
                public StageSelectGunshipInfoUI()
                {
                    panelName = "ui_Panel_StageSelectGunshipInfo";
                    panelVRName = "ui_Panel_StageSelectGunshipInfo_CURVED";
                    // Placed on the Popup layer.
                    layerName = "Popup";
                }

                public override void OnLast()
                {
                    UIManager.instance.LastPanel(_panel);
                    TSingleton<CommandManager>.instance.UIInput(true, true, true);
                }

                public override void Show()
                {
                    base.Show();

                    if (_panel == null) { return; }
                    UpdateGunshipIcon(Singleton<UserData>.instance.curSelectGunship);
                    TSingleton<CommandManager>.instance.UIInput(true, true, true);
                }

                private void UpdateGunshipIcon(int index)
                {
                    // Reads curSelectGunship from UserData. The table's icon value picks a sprite
                    // from the shared select-module icon array.
                    PlayerUnitData data = Singleton<TableManager>.instance.playerUnitTable.GetData(Singleton<UserData>.instance.curSelectGunship);
                    string name = Singleton<TableManager>.instance.language.GetLanguage(data.UnitName);
                    string model = Singleton<TableManager>.instance.language.GetLanguage(data.ModelNum);
                    Sprite gunshipTexture = UIManager.instance._uiResources._spriteSelectModuleIcon[data.Icon];
                    
                    _panel.SetData(name, model, gunshipTexture);
                }

                public override void Hide()
                {
                    base.Hide();
                }
            }
        }
    }
}
