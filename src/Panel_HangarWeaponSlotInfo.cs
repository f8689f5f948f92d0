using UnityEngine;
using UnityEngine.UI;
using System;

namespace TELRATO
{
    /// <summary>
    /// Row of weapon type slots; a toggle turning on reports the slot index and its weapon group.
    /// </summary>
    public class Panel_HangarWeaponSlotInfo : UI.Panel
    {
        // -----------------------------------------
        // Inspactor	: UI 연결 정보
        // -----------------------------------------
        [System.Serializable]
        public class Inspactor
        {
            // 무기 슬롯
            public Item_HangarWeaponSlot[] _weapon;
        }
        [SerializeField]
        private Inspactor _inspactor = new Inspactor();

        public Action<int, int> _onSelectedWeaponType;

        public override void Awake()
        {
            base.Awake();

            // Loops over a fixed 5 slots, so the serialized array needs at least five entries.
            for (int i = 0, max = 5; i < max; ++i) {

                // Copies the loop index so each closure keeps its own slot number.
                int index = i;

                // 슬롯에서 무기를 눌렀을 때 무기 종류가 무엇인지 토글을 하면서 인식 시킨다
                _inspactor._weapon[i]._toggle.onValueChanged.AddListener((on) =>
                {
                    // Selection is reported only when a toggle turns on, but the click sound also
                    // plays when it turns off.
                    if (on) {
                        OnSelectedWeaponType(index, _inspactor._weapon[index]._weaponGroupIndex);
                    }  

                    OnClickSound();
                });
            }
        }

        private void OnSelectedWeaponType(int index, int groupIndex)
        {
            _onSelectedWeaponType(index, _inspactor._weapon[index]._weaponGroupIndex);
        }

        // 슬롯 상단에 있는 무기들 중에서 초반에 선택되어 있는 무기들의 정보 갱신
        public void UpdateSelectWeaponData(int index, int weaponGroupIndex)
        {
            _inspactor._weapon[index].SelectedWeapon(weaponGroupIndex);
        }

        // 슬롯 정보 데이터 셋팅
        public void SetData(int index, Item_HangarWeaponSlot.EState state, int weaponGroupIndex = 0, int weaponIndex = 0, int iconType = 0, int icon = 0)
        {
            _inspactor._weapon[index].Set(state, weaponGroupIndex, weaponIndex, iconType, icon);
        }

		// 슬롯의 토글 강제로 설정 해주기
        public void SetFocus(int index)
        {
            // Turning the toggle on fires its listener, which reports the selection and plays the
            // sound as if clicked.
            _inspactor._weapon[index]._toggle.isOn = true;
		}


        public void HideToggle()
        {
        }
    }
}
