/*
 * Shows one reward box. SetBoxInfo plays the box's root animation and fills in the count, name and
 * icon, ResetItem clears the two texts, and GetSelectedTarget hands the box's button to callers.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class Item_RewardBoxSlot : MonoBehaviour
    {
        // -----------------------------------------
        // Inspactor	: UI 연결 정보
        // -----------------------------------------
        [System.Serializable]
        public class Inspactor
        {
            public Button _boxBtn;          // 버튼
            public Text _count;             // 카운드
            public Image _rewardImage;      // 보상 물건 이미지
            public AnimationEventer _rootAni;   // 루트 연출
            public Text _itemName;          // 아이템 명
        }
        [SerializeField]
        private Inspactor _inspactor = new Inspactor();

        public System.Action _selectButton;

        // 수결함 슬롯을 ON 연출을 초기화 시킨다
        public void ResetItem()
        {
            // Only the texts are cleared; the sprite and the scale are left as they are.
            _inspactor._count.text = string.Empty;
            _inspactor._itemName.text = string.Empty;
        }

        // 레벨 보상을 수령하면 정보를 표시해줌
        public void SetBoxInfo(EItemType itemType, int spriteIconIndex, int valueCount, bool selectBox, string itemName)
        {
            // Boxes that are not the selected one are drawn at 70% size, while a selected box
            // keeps whatever scale it already has.
            if (!selectBox) {
                gameObject.GetComponent<RectTransform>().localScale = new Vector3(0.7f, 0.7f, 0.7f);
            }
            _inspactor._rootAni.OnPlay();
            // The count reads as "x" followed by the number, so a value of 5 becomes "x5".
            _inspactor._count.text = "x" + valueCount;

            _inspactor._itemName.text = itemName;

            // Gold and Dollar share the dollar sprite. Weapons use the large weapon icon at
            // spriteIconIndex and blank the count. Any other type keeps the previous sprite.
            switch (itemType) {
                case EItemType.Gold:
                case EItemType.Dollar:                    
                    _inspactor._rewardImage.sprite = UIManager.instance._uiResources._spriteRewardDollar;
                    break;
                case EItemType.Weapon:
                    _inspactor._rewardImage.sprite = UIManager.instance._uiResources._spriteWeaponIconLarge[spriteIconIndex];
                    _inspactor._count.text = string.Empty;
                    break;
            }
        }
        public Button GetSelectedTarget()
        {
            return _inspactor._boxBtn;
        }
        

    }
}
