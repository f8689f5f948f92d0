/*
 * Shows one tooltip at a time, anchored to a transform. Each Show* method hides the current panel
 * and switches panelName and panelVRName to its tooltip kind. It then calls the overridden Show,
 * which either reuses a cached panel whose name matches or caches the panel that base.Show leaves
 * in _panel. The typed panel is filled with localized text looked up by index in TableManager
 * tables and positioned with SetOffset. Every Show* entry point does nothing while the lobby
 * tutorial UI is active or _expect is set, and Reset empties the cache.
 */
namespace TELRATO.Contents.UI
{
    using System.Collections.Generic;
    using UnityEngine; using System.Collections; using System.IO; using System.Linq;

    public class TooltipUI : TELRATO.UI.Base<Panel_ITooltip>
    {
        /// <summary>
        /// Panels already obtained, searched by name in Show so that a matching kind is reused
        /// instead of being requested from base.Show again.
        /// </summary>
        List<Panel_ITooltip> _tooltipList = new List<Panel_ITooltip>();
        /// <summary>
        /// When true, every Show* method returns at once, without hiding the current tooltip or
        /// showing a new one.
        /// </summary>
        public bool _expect = false;
        public TooltipUI(): base()
        {
            base.panelName = "Panel_TooltipSpecialSkill";
        }

        public override void Show()
        {
            var exist = false;
            // The loop does not break, so if several cached panels match, the last matching one in
            // the list is used.
            for(var i = 0; i < _tooltipList.Count; i++)
            {
                if(_tooltipList[i].name == this.panelName || _tooltipList[i].name == this.panelVRName)
                {
                    _panel = _tooltipList[i];
                    exist = true;
                }
            }

            // With no cached match, clearing _panel keeps base.Show from being handed the
            // previously shown tooltip of another kind.
            if(!exist)
            {
                _panel = null;
            }
            base.Show();
            // base.Show may leave _panel null; in that case nothing is cached or reordered.
            if(null == this._panel)
            {
                return;
            }
            // Only panels that were not found in the cache are added, so a reused panel is not
            // listed twice.
            if (!exist && null != _panel)
            {
                _tooltipList.Add(_panel);
            }
            _panel.GoLastSibling();
        }
        /// <summary>
        /// 툴팁 리셋
        /// </summary>
        public void Reset()
        {
            // Drops only the cached references, so the next Show of any kind finds no match and
            // goes through base.Show with _panel cleared.
            _tooltipList.Clear();
        }
        public void ShowSpecialSkill(Transform _trans, int index)
        {
            if (TSingleton<ContentsManager>.instance._lobbyTutorialUI.IsActive() == true)
                return;

            if (_expect)
                return;

            // Hide runs before panelName changes, while _panel still holds the previous tooltip.
            // Every Show* method below repeats the same order: guards, Hide, rename, Show, cast,
            // fill text, SetOffset.
            Hide();

            base.panelName = "ui_Panel_TooltipSpecialSkill";
            base.panelVRName = "ui_Panel_TooltipSpecialSkill_CURVED";
            Show();
            PlayerUnitSkillData pd = Singleton<TableManager>.instance.playerUnitSkill.FindData(index);
            // The cast assumes that the panel for these names is a Panel_TooltipSpecialSkill;
            // Name, Info and Desc come from the skill row's title, profile and description string
            // indexes.
            var tooltipSpecialSkill = ((Panel_TooltipSpecialSkill)base._panel);
            tooltipSpecialSkill.Name = Singleton<TableManager>.instance.language.GetLanguage(pd.TitleCaptionIndex);
            tooltipSpecialSkill.Info = Singleton<TableManager>.instance.language.GetLanguage(pd.ProfileStringIndex);
            tooltipSpecialSkill.Desc = Singleton<TableManager>.instance.language.GetLanguage(pd.DescCaptionIndex);
            base._panel.SetOffset(_trans);
        }

        public void ShowReward(EItemType type, int value, Transform trans)
        {
            if (TSingleton<ContentsManager>.instance._lobbyTutorialUI.IsActive() == true)
                return;

            if (_expect)
                return;

            Hide();

            // Only Dollar and Weapon produce a tooltip. For any other type the earlier Hide has
            // still run, so the current tooltip simply disappears. The called methods repeat the
            // guards and the Hide.
            switch (type)
            {
                case EItemType.Dollar:
                    ShowGold(value, trans);
                    break;
                case EItemType.Weapon:
                    ShowWeapon(value, trans);
                    break;
            }
        }

        public void ShowGunship(Transform _trans, int index)
        {
            if (TSingleton<ContentsManager>.instance._lobbyTutorialUI.IsActive() == true)
                return;

            if (_expect)
                return;

            Hide();

            base.panelName = "ui_Panel_TooltipGunship";
            base.panelVRName = "ui_Panel_TooltipGunship_CURVED";
            Show();
            // index selects a row of playerUnitTable, and its UnitName and UnitInfo string indexes
            // are localized into Name and Desc.
            PlayerUnitData pd = Singleton<TableManager>.instance.playerUnitTable.GetData(index);
            var tooltipGunship = ((Panel_TooltipGunship)base._panel);
            tooltipGunship.Name = Singleton<TableManager>.instance.language.GetLanguage(pd.UnitName);
            tooltipGunship.Desc = Singleton<TableManager>.instance.language.GetLanguage(pd.UnitInfo);
            base._panel.SetOffset(_trans);
        }
        public override void OnLast()
        {
        }

        public void ShowModule(Transform _trans)
        {
            if (TSingleton<ContentsManager>.instance._lobbyTutorialUI.IsActive() == true)
                return;


            if (_expect)
                return;

            Hide();
            base.panelName = "ui_Panel_TooltipModule";
            base.panelVRName = "ui_Panel_TooltipModule_WS";
            Show();
            // The module tooltip gets no text, only a position.
            base._panel.SetOffset(_trans);
        }

        public void ShowText(string text, Transform _trans)
        {
            if (TSingleton<ContentsManager>.instance._lobbyTutorialUI.IsActive() == true)
                return;


            if (_expect)
                return;

            Hide();
            base.panelName = "ui_Panel_TooltipButton";
            base.panelVRName = "ui_Panel_TooltipButton_CURVED2";
            Show();
            // The button panel is handled as a Panel_TooltipGold, and only its Name is set, to the
            // caller's text unchanged.
            var tooltipGold = ((Panel_TooltipGold)base._panel);
            tooltipGold.Name = text;
            base._panel.SetOffset(_trans);
        }

        public void ShowGold(int gold, Transform _trans)
        {
            if (TSingleton<ContentsManager>.instance._lobbyTutorialUI.IsActive() == true)
                return;

            if (_expect)
                return;

            Hide();

            base.panelName = "ui_Panel_TooltipGold_WS";
            base.panelVRName = "ui_Panel_TooltipGold_CURVED";
            Show();
            var tooltipGold = ((Panel_TooltipGold)base._panel);
            // Example: a gold value of 500 gives "500 " followed by the localized ToolTip_Dollar
            // string.
            tooltipGold.Name = gold.ToString() + " " + Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.ToolTip_Dollar);

            base._panel.SetOffset(_trans);
        }

        public void ShowSPItem(int value, Transform _trans)
        {
            if (TSingleton<ContentsManager>.instance._lobbyTutorialUI.IsActive() == true)
                return;

            if (_expect)
                return;

            Hide();

            base.panelName = "ui_Panel_TooltipSPItem_WS";
            base.panelVRName = "ui_Panel_TooltipSPItem_CURVED";
            Show();
            // value is an index into itemBaseTable; the item's name and description string indexes
            // are localized into Name and Info.
            var item = Singleton<TableManager>.instance.itemBaseTable.Find(value);
            var tooltipSPItem = ((Panel_TooltipSPItem)base._panel);
            tooltipSPItem.Name = Singleton<TableManager>.instance.language.GetLanguage(item.ItemNameStringIndex);
            tooltipSPItem.Info = Singleton<TableManager>.instance.language.GetLanguage(item.ItemDesStringIndex);

            base._panel.SetOffset(_trans);
        }


        public void ShowWeapon(int weaponBaseIndex, Transform _trans)
        {
            if (TSingleton<ContentsManager>.instance._lobbyTutorialUI.IsActive() == true)
                return;

            if (_expect)
                return;

            Hide();

            base.panelName = "ui_Panel_TooltipWeapon";
            base.panelVRName = "ui_Panel_TooltipWeapon_CURVED";
            Show();
            // weaponBaseIndex is looked up in weaponbasetable, and its name, profile and
            // description string indexes are localized into Name, Info and Desc.
            var weapon = Singleton<TableManager>.instance.weaponbasetable.FindIndex(weaponBaseIndex);
            var tooltipWeapon = ((Panel_TooltipWeapon)base._panel);
            tooltipWeapon.Name = Singleton<TableManager>.instance.language.GetLanguage(weapon._iNameStringIndex);
            tooltipWeapon.Info = Singleton<TableManager>.instance.language.GetLanguage(weapon._iProfileStringIndex);
            tooltipWeapon.Desc = Singleton<TableManager>.instance.language.GetLanguage(weapon._iDescriptionStringIndex);

            base._panel.SetOffset(_trans);
        }
    }
}
