/*
 * Manages on-screen buttons for special items during battle. A static list shared by all instances
 * holds the active UseSPItemUI buttons. UpdateSpItemButton adds a gained item's amount to an
 * existing button with the same type and effect, or asks ItemManager to create a new item. Each
 * OnUseItem call spends one unit and turns the effect code into a task queued on the current
 * player.
 */
using TELRATO.SmallTask.Common;
using TELRATO.SmallTask.Players;
using TELRATO.SmallTask.Units;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class SPITemUI : MonoBehaviour
    {
        //같은 스페셜 아이템 버튼은 1개로 누적되어 보이게 한다.
        public static List<UseSPItemUI> _activeItemButton = new List<UseSPItemUI>();

        public static void UpdateSpItemButton(ItemElem itemElem)
        {
            //같은 버튼을 찾아서 개수를 증가시킨다.
            for (int i = 0; i < _activeItemButton.Count; ++i)
            {
                // A match needs both ItemType and effect to be equal, so items with different
                // indexes but the same pair share one button.
                if (_activeItemButton[i].ItemElem.ItemType == itemElem.ItemType &&
                    _activeItemButton[i].ItemElem.effect == itemElem.effect)
                {
                    _activeItemButton[i].ItemElem.ItemValue += itemElem.ItemValue;
                    _activeItemButton[i].UpdateText();
                    return;
                }
            }

            //같은 버튼이 없으면 새로 만든다.
            Singleton<ItemManager>.instance.CreateItem(itemElem.ItemType, 1, 0, 0, itemElem.ItemIndex, itemElem.effect);
        }
    }
    public class UseSPItemUI : MonoBehaviour
    {
        public ItemElem ItemElem = new ItemElem();
        public int useItemNum;

        void Start()
        {
        }

        public void OnUseItem()
        {
            // A zero count blocks use. The count drops before the effect is looked up, so an
            // effect code outside 1 to 5 still spends an item without adding a task.
            if (ItemElem.ItemValue == 0)
                return;
            ItemElem.ItemValue--;
            GetComponentInChildren<Text>().text = "(" + ItemElem.effect + ")" + ItemElem.ItemValue + "개";
            TELRATO.SmallTask.Task task = null;

            ItemBaseData itemData = Singleton<TableManager>.instance.itemBaseTable.Find(ItemElem.ItemIndex);

            switch (ItemElem.effect)
            {
                // ItemEffectValue is scaled by 0.0001 and the int cast then truncates, so 25000
                // becomes 2 and anything under 10000 becomes 0; case 3 scales the same way.
                case 1:
                    //일정 시간 동안 무장 공격력 (xxx %) 증가, 10초
                    task = new PlayerAllWeaponDamageTask(GameManager.instance.GetCurPlayer(),(int)(itemData.ItemEffectValue * 0.0001f), 10);
                    break;

                // The invincibility task takes the scaled value as a float without truncation, so
                // 15000 passes 1.5.
                case 2:
                    //일정시간 무적
                    task = new UnitInvincible(GameManager.instance.GetCurPlayer(), itemData.ItemEffectValue * 0.0001f);
                    break;

                case 3:
                    //일정시간 체력 회복
                    task = new UnitHPTypeB(GameManager.instance.GetCurPlayer(), (int)(itemData.ItemEffectValue * 0.0001f));
                    break;

                case 4:
                    //전무장 100% 충전 //즉시
                    task = new AllWeaponFullChargeAmmoTask(GameManager.instance.GetCurPlayer());
                    break;

                case 5:
                    //일정시간 임무 시간 연장
                    task = new MissionTimeSupport();
                    break;
            }
            if (task != null)
                GameManager.instance.GetCurPlayer().AddTask(task);
        }

        public void UpdateText()
        {
        }
    }
}//end namespace TELRATO
