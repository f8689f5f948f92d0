/*
 * Displays one reward entry. For an item index of zero or less it hides the icon, swaps in the
 * empty background and clears the name.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class RewardItemUI : MonoBehaviour
    {
        public Image _rewardBG;
        public Image _rewardIcon;
        public Text _itemName;

        public Sprite _noIconBG;


        public void SetRewardItem( EItemType awardType, int itemIndex, int valueCount)
        {
            if (itemIndex <= 0)
            {
                _rewardIcon.enabled = false;
                _rewardBG.sprite = _noIconBG;
                _itemName.text = string.Empty;
                return;
            }

            switch (awardType)
            {
                case EItemType.Module:
                    break;
            }
        }
    }
}
