/*
 * Shows one special skill slot. Set stores the state and index and shows or hides the icon, and
 * OnPress passes the press flag, the stored index and this transform to _onPress.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class Item_SpecialSkillSlot : MonoBehaviour
    {
        public enum EState
        {
            eEmpty,
            eEquip,
        }

        // -----------------------------------------
        // Inspactor	: UI 연결 정보
        // -----------------------------------------
        [SerializeField]
        private Image _icon;
        [SerializeField]
        private Button _button;

        private EState _state;
        private int _index;

        // 스페셜 스킬을 눌렀을 때 스페셜 스킬뷰를 보여줌
        public System.Action<bool, int, Transform> _onPress;

        /// <summary>
        /// Every state ends with the button interactable.
        /// </summary>
        public void Set(EState state, int index, string iconName)
        {
            _button.interactable = false;
            _button.interactable = true;
            _index = index;
            _state = state;

            switch (_state) {
                case EState.eEmpty:
                    // eEmpty only hides the icon; its sprite stays in place for the next eEquip.
                    _icon.enabled = false;
                    break;
                case EState.eEquip:
                    _icon.enabled = true;

                    // Looks the sprite up by name in a linear scan and stops at the first match.
                    // If no name matches, the icon stays visible with its previous sprite.
                    for (int i = 0, max = UIManager.instance._uiResources._spriteSpecialSkillIcon.Length; i < max; i++) {
                        if (UIManager.instance._uiResources._spriteSpecialSkillIcon[i].name == iconName) {
                            _icon.sprite = UIManager.instance._uiResources._spriteSpecialSkillIcon[i];
                            break;
                        }
                    }
                    break;
            }
        }

        public void OnPress(bool press)
        {
            _onPress(press, _index, transform);
        }

    }
}
