/*
 * Shows the level-up or upgrade popup on the Popup layer, hiding the Default and Top layers of its
 * own canvas and of the second curved canvas while it is up. OK and back only start the panel's
 * animation; the panel's hide action then runs HideEffect, which restores those layers and
 * refreshes the gunship info.
 */
using UnityEngine;
using TELRATO.UI;

namespace TELRATO.Contents.UI
{
    public class HangarLevelUpEffectUI : Base<Panel_HangarLevelUpEffect>
    {
        public HangarLevelUpEffectUI()
        {
            panelName = "ui_Panel_HangarLevelUpEffect";
            panelVRName = "ui_Panel_HangarLevelUpEffect_CURVED";

            layerName = "Popup";
        }

        public override void OnLoadPanel()
        {
            base.OnLoadPanel();

            _panel.SetHideAction(HideEffect);
        }

        public override void Show()
        {
            base.Show();
            if (_panel == null)
            {
                return;
            }

            if (_panel != null)
            {
                UIManager.instance.SetVisibleLayer(false, _canvasType, "Default");
                UIManager.instance.SetVisibleLayer(false, _canvasType, "Top");
                UIManager.instance.SetVisibleLayer(false, CanvasType.eCURVED2, "Default");
                UIManager.instance.SetVisibleLayer(false, CanvasType.eCURVED2, "Top");
                _panel.GoLastSibling();
            }
        }

        public void SetData(string title, int hp, int armor, int ammo, int level, bool isUpgrade)
        {
            // Level is one-based: level 1 uses the first sprite, so the array needs one sprite per
            // reachable level.
            Sprite icon = UIManager.instance._uiResources._spriteLevelUpIcon[level-1];
     
            _panel.SetData(title, hp, armor, ammo, icon, isUpgrade);
        }

        /// <summary>
        /// Restores the same four layers Show hid, then refreshes the info panel so it shows the
        /// new level.
        /// </summary>
        void HideEffect()
        {
            base.Hide();

            UIManager.instance.SetVisibleLayer(true, _canvasType, "Default");
            UIManager.instance.SetVisibleLayer(true, _canvasType, "Top");
            UIManager.instance.SetVisibleLayer(true, CanvasType.eCURVED2, "Default");
            UIManager.instance.SetVisibleLayer(true, CanvasType.eCURVED2, "Top");

            TSingleton<ContentsManager>.instance._gunshipInfoUI.SetInfoByIndex(Singleton<UserData>.instance.curSelectGunship);
        }

        public override void OnLast()
        {
            base.OnLast();
            TSingleton<CommandManager>.instance.UIInput(true, true, false);
        }

        /// <summary>
        /// OK and back both only start the animation and return false; the popup closes later
        /// through HideEffect.
        /// </summary>
        public override bool OnOK()
        {
            base.OnOK();
            PlayAni();
            return false;
        }

        public override bool OnBack()
        {
            base.OnBack();
            PlayAni();
            return false;
        }

        void PlayAni()
        {
            _panel.PlayAni();
        }
    }

}
