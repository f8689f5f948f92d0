/*
 * Drives the hangar's top bar, showing gold and dollars, and groups the Show and Hide calls for
 * the hangar's three views. Show re-subscribes the back and mark handlers, removing each first,
 * before refreshing the money display. Each view method shows or hides a fixed set of panels
 * through the contents manager, and the mark handler switches lobby mode except for PvP while
 * offline.
 */
using UnityEngine;
using TELRATO.UI;
using UnityStandardAssets.ImageEffects;

namespace TELRATO.Contents.UI
{
    public class HangarTopMenuUI : Base<Panel_HangarTopMenu>
    {
        public HangarTopMenuUI()
        {
            panelName = "ui_Panel_HangarTopMenu";
            panelVRName = "ui_Panel_HangarTopMenu_CURVED";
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

            _panel._onBackBtn -= OnBackBtn;
            _panel._onBackBtn += OnBackBtn;

            _panel._onMarkBtn -= OnMarkBtn;
            _panel._onMarkBtn += OnMarkBtn;

            UpdateMenu();
        }

        /// <summary>
        /// 페널 감추기
        /// </summary>
        public override void Hide()
        {
            base.Hide();
        }

        /// <summary>
        /// Money is refreshed only when the panel exists, but the ammo cost is recalculated either
        /// way; LevelUpGunship calls this after spending money.
        /// </summary>
        public void UpdateMenu()
        {
            if(_panel != null)
            {
                _panel.SetCampaignTopMenuInfo(0, Singleton<InventoryManager>.instance.GetGold(), Singleton<InventoryManager>.instance.GetDollar());
            }
            //모드변경등에 의해서 건쉽의 장비와 무기가 변경 될 수 있으므로
            //이때 소모 탄약량을 다시 계산한다.
            Singleton<AmmoCostCalculator>.instance.Calculate(false);
        }

        public void OnMarkBtn(EGameMode mode)
        {
            // PvP needs the user to be online; offline the press is ignored with no message.
            if (mode == EGameMode.pvp && !Singleton<UserData>.instance.Online)
            {
                return;
            }

            TSingleton<ContentsManager>.instance._tmpLobbyUI.ChangeMode(mode);
        }

        public void OnBackBtn()
        {

        }

        /// <summary>
        /// Outside VR the lobby camera's blur is turned on with the menu and off without it; this
        /// expects a LobbyCamera with a BlurOptimized component in the scene.
        /// </summary>
        public void modeSelectMenuView(bool isShow)
        {
            if (!IsVRMode())
            {
                LobbyCamera lobbyCamera = UnityEngine.Object.FindObjectOfType<LobbyCamera>();
                lobbyCamera.GetComponent<BlurOptimized>().enabled = isShow;
            }

            if (isShow)
            {
                TSingleton<ContentsManager>.instance._hangarModeSelectUI.Show();
                TSingleton<ContentsManager>.instance._gunshipSelectUI.Show();
                TSingleton<ContentsManager>.instance._gunshipInfoUI.Show();
                TSingleton<ContentsManager>.instance._userInfoUI.Show();
            }
            else
            {
                TSingleton<ContentsManager>.instance._hangarModeSelectUI.Hide();
                TSingleton<ContentsManager>.instance._gunshipSelectUI.Hide();
                TSingleton<ContentsManager>.instance._gunshipInfoUI.Hide();
                TSingleton<ContentsManager>.instance._userInfoUI.Hide();
            }
        }

        /// <summary>
        /// The material slots are shown before the scroll page: the slots' Show clears them, and
        /// the scroll page's Show then resets its own selection to match.
        /// </summary>
        public void HangarGunshipView(bool isShow)
        {
            if (isShow)
            {
                TSingleton<ContentsManager>.instance._gunshipSelectUI.Show();
                TSingleton<ContentsManager>.instance._gunshipInfoUI.Show();
                TSingleton<ContentsManager>.instance._hangarGunshipMaterialSlot.Show();
                TSingleton<ContentsManager>.instance._gunshipExpGauge.Show();
				TSingleton<ContentsManager>.instance._hangarGunshipHaveItemPage.Show();
            }
            else
            {
                TSingleton<ContentsManager>.instance._gunshipSelectUI.Hide();
                TSingleton<ContentsManager>.instance._gunshipInfoUI.Hide();
				TSingleton<ContentsManager>.instance._hangarGunshipHaveItemPage.Hide();
                TSingleton<ContentsManager>.instance._hangarGunshipMaterialSlot.Hide();
                TSingleton<ContentsManager>.instance._gunshipExpGauge.Hide();
            }
        }

        /// <summary>
        /// Showing the slot info panel focuses the first slot and fills the equip weapon page from
        /// it.
        /// </summary>
        public void HangarWeaponView(bool isShow)
        {
            if (isShow)
            {
                TSingleton<ContentsManager>.instance._gunshipSelectUI.Show();
                TSingleton<ContentsManager>.instance._hangarWeaponSlotInfoUI.Show();
                TSingleton<ContentsManager>.instance._hangarEquipDatailInfoUI.Show();
                TSingleton<ContentsManager>.instance._hangarEquipWeaponPageUI.Show();
            }
            else
            {
                TSingleton<ContentsManager>.instance._gunshipSelectUI.Hide();
                TSingleton<ContentsManager>.instance._hangarWeaponSlotInfoUI.Hide();
                TSingleton<ContentsManager>.instance._hangarEquipWeaponPageUI.Hide();
                TSingleton<ContentsManager>.instance._hangarEquipDatailInfoUI.Hide();
            }
        }
    }
}
