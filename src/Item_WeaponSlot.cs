/*
 * Shows one weapon slot in one of three states. Set stores the state and weapon index and sets up
 * the icon and button, and OnPress reports to _onPress only while the button is interactable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class Item_WeaponSlot : MonoBehaviour
    {
        //****************************************** 
        // EState			: 슬롯 정보 타입
        //******************************************
        public enum EState
        {
            eNone,
            eEmpty,
            eEquip
        }
        
        // -----------------------------------------
        // Inspactor	: UI 연결 정보
        // -----------------------------------------
        [SerializeField]
        private Image _icon;
        [SerializeField]
        private Button _button;

        // 슬롯의 상태 정보 및 무기의 고유 번호
        private EState _state;
        private int _weaponIndex;

        // 슬롯을 누르기를 감지
        public Action<bool, EState, int, Transform> _onPress;

        /// <summary>
        /// weaponIndex defaults to 0, so eNone and eEmpty callers can leave it out; only eEquip
        /// reads it.
        /// </summary>
        public void Set(EState state, int weaponIndex = 0)
        {
            _button.interactable = false;
            _button.interactable = true;
            _state = state;
            _weaponIndex = weaponIndex;

            switch (_state) {
                // eNone ends with the button non-interactable, which makes OnPress drop its
                // presses.
                case EState.eNone:
                    _button.interactable = true;
                    _button.interactable = false;
                    _icon.enabled = false;
                    break;
                case EState.eEmpty:
                    _button.interactable = true;
                    _icon.enabled = false;
                    break;
                case EState.eEquip:
                    _button.interactable = true;
                    _icon.enabled = true;
                    // eEquip looks the weapon up in the weapon base table and picks the small
                    // sprite from its kind index and hangar icon value.
                    WeaponBaseData weaponData = Singleton<TableManager>.instance.weaponbasetable.FindIndex(weaponIndex);
                    _icon.sprite = UIManager.instance._uiResources.GetWeaponSmallSprite(weaponData._weaponKindIndex, weaponData._iHangar_Icon);                    
                    break;
            }
        }

        public void OnPress(bool press)
        {
            // Releases are filtered as well as presses, because this check ignores the press flag.
            if (_button.interactable) {
                // Reports the stored state for any interactable slot.
                _onPress(press, _state, _weaponIndex, transform);
            }
        }
    }
}
