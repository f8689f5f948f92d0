/*
 * Displays remaining ammo for the weapons of a WeaponManager, starting at weapon _StartIndex, so
 * panel slot 0 shows that weapon. SetWeapon stores the source and offset and redraws.
 * UpdateShotCounter then writes the current ammo counts into those slots.
 */
using TELRATO.UI;
using UnityEngine;

namespace TELRATO
{
    namespace Contents
    {
        namespace UI
        {
            /// <summary>
            /// 잔탄량 표시 UI
            /// </summary>
            public class ShotCounterUI : TELRATO.UI.Base<Panel_ShotCounter>
            {
                private WeaponManager _weapon; //-- 플레이어가 가진 무기 정보
                private int _StartIndex;       //-- 라이트, 확성기로 인해 몇번부터 출력할지?

                public ShotCounterUI()
                {
                    panelVRName = "ui_Panel_ShotCounter_WS";
                    panelName = "ui_Panel_ShotCounter";
                }

                public override void Show()
                {
                    base.Show();
                    Init();
                }

                /// <summary>
                /// 시작 Index 설정
                /// </summary>
                /// <param name="index">몇번부터 출력할지용</param>
                /// <param name="weapon">어떠한 무기 정보를 표시할지용</param>
                public void SetWeapon(int index, WeaponManager weapon)
                {
                    _weapon = weapon;
                    _StartIndex = index;
                    Init();
                }

                public void Init()
                {
                    // All panel slots are zeroed and hidden first. Slots are then shown only while
                    // the UI is visible and a weapon source is set, one per weapon from
                    // _StartIndex on. With a start of 2 and 5 weapons, slots 0 to 2 are shown.
                    int max = _panel.Length;
                    for (int i = 0; i < max; i++)
                    {
                        _panel.ShotText(i, 0);
                        ShowShotCounter(i, false);
                    }

                    if (!IsVisible() || _weapon == null) { return; }
                    max = _weapon._listWeapon.Count;
                    for (int i = _StartIndex; i < max; i++)
                    {
                        ShowShotCounter(i - _StartIndex, true);
                    }
                }

                public void UpdateShotCounter()
                {
                    // Weapon j goes to slot j - _StartIndex. _weapon must already be set through
                    // SetWeapon.
                    for (int i = _weapon._listWeapon.Count, j = _StartIndex; j < i; j++)
                    {
                        _panel.SetShotCounter(j - _StartIndex, _weapon._listWeapon[j].curammocount);
                    }
                }

                public void ShowShotCounter(int index, bool visible)
                {
                    _panel.ShowShotCounter(index, visible);
                }
            }
        }
    }
}
