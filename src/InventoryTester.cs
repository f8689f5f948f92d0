/*
 * Each button press appends a line with index and value for every equip-type item in the
 * inventory, and the label shows the accumulated text on every GUI pass.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TELRATO {
    //인벤토리에 있는 장착 아이템 정보를 화면에 출력하는 컴포넌트
    public class InventoryTester : MonoBehaviour {
        /// <summary>
        /// Never cleared, so repeated presses list the items again.
        /// </summary>
        string strList = string.Empty;
    
        private void OnGUI() {
            if(GUI.Button(new Rect(0.0f, 0.0f, 200.0f, 50.0f), "인벤토리 아이템 리스트 출력")) {
                List<ItemContext> itemlist = Singleton<InventoryManager>.instance.FindItemListOfType(EItemType.EquipItem);
                for(int i = 0; i < itemlist.Count; ++i) {
                    strList += itemlist[i].ItemInfo.ItemIndex + "가 " + itemlist[i].ItemInfo.ItemValue + "개 존재\n";
                }
            }
            GUI.Label(new Rect(0.0f, 50.0f, 500.0f, 500.0f), strList);
        }
    }
}
