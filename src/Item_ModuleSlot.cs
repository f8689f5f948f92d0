using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    /// <summary>
    /// Module slot whose look and state follow EState; pressing it steps the state forward.
    /// </summary>
    public class Item_ModuleSlot : MonoBehaviour
    {
        // -----------------------------------------
        // UIResource	: UI 필요한 자원 연결 정보
        // -----------------------------------------
        [System.Serializable]
        public class UIResource
        {
            [SerializeField]
            public Sprite[] _spriteButton;
        }
        
        // 슬롯 상태
        public enum EState
        {
            eNone,
            eLock,
            eNotBuy,
            eEmpty,
            eEquip,
        }
        // -----------------------------------------
        // Inspactor	: UI 연결 정보
        // -----------------------------------------
        [SerializeField]
        private Image _icon;        // 이미지
        [SerializeField]
        private Image _LockIcon;    // 락 아이콘
        [SerializeField]
        private Button _button;    // 버튼
        
        // 모듈 슬롯의 상태
        private EState _state;
        
        // 모듈뷰 버튼
        public System.Action<bool, EState, Transform> _onPress;

        [SerializeField]
        private UIResource _uiResource = new UIResource();

        // 건십을 만들면 아무것도 없는 상태로 열어준다
        public void Set(EState state)
        {
            _state = state;
            
            switch(_state)
            {
                // 모듈을 추가 할 수 없는 상태
                case EState.eNone:
                    // eNone hides the whole slot; the other fields are still reset for the next
                    // state.
                    gameObject.SetActive(false);
                    _button.GetComponent<Image>().sprite = _uiResource._spriteButton[1];
                    _LockIcon.enabled = false;
                    _icon.enabled = false;
                    break;
                // 락 아이콘 표시
                case EState.eLock:
                    gameObject.SetActive(true);
                    // Sprite 0 is the background for locked or unbought slots and sprite 1 for
                    // usable slots, so both must be assigned.
                    _button.GetComponent<Image>().sprite = _uiResource._spriteButton[0];
                    _LockIcon.enabled = true;
                    _icon.enabled = false;
                    break;
                // 구매 하지 않은 모듈
                case EState.eNotBuy:
                    gameObject.SetActive(true);
                    _button.GetComponent<Image>().sprite = _uiResource._spriteButton[0];
                    _LockIcon.enabled = false;
                    _icon.enabled = false;
                    break;                
                // 모듈 설정 가능
                case EState.eEmpty:
                    gameObject.SetActive(true);
                    _button.GetComponent<Image>().sprite = _uiResource._spriteButton[1];
                    _LockIcon.enabled = false;
                    _icon.enabled = false;
                    break;
                // 모듈 설정 후 창닫기
                case EState.eEquip:
                    gameObject.SetActive(true);
                    _button.GetComponent<Image>().sprite = _uiResource._spriteButton[1];
                    _LockIcon.enabled = false;
                    _icon.enabled = true;
                    // Equipped slots always show the first special skill icon, not a per-module
                    // icon.
                    _icon.sprite = UIManager.instance._uiResources._spriteSpecialSkillIcon[0];
                    break;
            }
        }
        
        public void OnPress(bool press)
        {
            // 누를때 바뀔 수 있도록 선택가능한 상태인지 아닌지를 쳌
            if (press) {
                // Press cycles the state: none/lock to notBuy, notBuy to empty, empty to equip,
                // equip back to lock.
                switch (_state) {
                    case EState.eNone:
                        // 스펙 추가 옵션을 구매 가능한 상태로 변경
                        Set(EState.eNotBuy);
                        break;
                    case EState.eLock:
                        // 스펙 추가 옵션을 구매 가능한 상태로 변경
                        Set(EState.eNotBuy);
                        break;
                    case EState.eNotBuy:
                        // 스펙 추가 옵션을 장착 상태로 변경 가능한 상태로 변경
                        Set(EState.eEmpty);
                        break;
                    case EState.eEmpty:
                        // 스펙 추가 옵션을 장착 상태로 변경
                        Set(EState.eEquip);
                        break;
                    case EState.eEquip:
                        // 스펙 추가 옵션을 사용 불가으로 변경
                        Set(EState.eLock);
                        break;
                }
            }

            // true 눌림, false 안눌림, Toggle 정보, Trasform Toggle밑에 자식 Trasfom
            _onPress(press, _state, transform);
        }
    }
}
