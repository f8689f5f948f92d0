/*
 * Builds a horizontal list with one selectable entry for each gunship in the player's inventory.
 * InitList first removes the entries from any earlier call. It then creates one prefab instance
 * per unit item, initializes it with the unit's table row, its list position and the selection
 * callback, and widens the container as entries are added.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
    public class GunshipSelectScroll : MonoBehaviour
    {
        public RectTransform _selectGunshipItemLayer;       //GunshipList RectTransform
        public GameObject _selectGunshipItemPref;           //GunshipItem 프리팹

        /// <summary>
        /// Holds only entries whose SelectGunshipItem component was found. Its count gives each new
        /// entry's position.
        /// </summary>
        public List<SelectGunshipItem> _gunshipsList = new List<SelectGunshipItem>();       // List<GunshipItem>. 동적으로 생성, Toggle 추적용.

        //기체변경 화면.
        public void InitList(SeleteGunship delFunC)
        {
            //기체 및 선택버튼 제거
            for (int i = 0; i < _gunshipsList.Count; ++i)
            {
                // Object destruction is deferred until the end of the frame, so entries are
                // detached first to keep them out of the layer while the new ones are added.
                _gunshipsList[i].transform.SetParent(null);
                DestroyObject(_gunshipsList[i].gameObject);
            }

            _gunshipsList.Clear();

            //모든 유닛 정보를 가져와서...
            List<ItemContext> listUnit = Singleton<InventoryManager>.instance.FindItemListOfType(EItemType.Unit);
            foreach (ItemContext context in listUnit)
            {
                // 유닛 갯수만큼 프리팹 생성
                GameObject prefGunshipItem = Singleton<ResourceManager>.instance.LoadResourceByObject<GameObject>(_selectGunshipItemPref, false);

                if (prefGunshipItem != null)
                {
                    Utility.SetParent(prefGunshipItem, _selectGunshipItemLayer, true);
                }

                SelectGunshipItem prefGunshipItemUI = prefGunshipItem.GetComponent<SelectGunshipItem>();

                if (null != prefGunshipItemUI)
                {
                    UnitElem unit = (UnitElem)context.ItemInfo;
                    // The position passed is the count before Add, so entries are numbered 0, 1, 2
                    // and so on in inventory order.
                    prefGunshipItemUI.Init(Singleton<TableManager>.instance.playerUnitTable.GetData(unit.ItemIndex), _gunshipsList.Count, delFunC);
                    _gunshipsList.Add(prefGunshipItemUI);
                }

                //Grid 크기 조정. 21 포인트 늘어나면 400미만 괜찮음. 
                float width = 0;
                int count = _gunshipsList.Count;
                if (count > 0)
                {
                    // The width is 240 per entry plus 22 per gap, including both ends. For
                    // example, 2 entries give 480 + 66 = 546. It is recomputed after each entry
                    // and only ever grows.
                    width = 240 * count + 22 * (count + 1);
                }
                if (width > _selectGunshipItemLayer.sizeDelta.x)
                {
                    _selectGunshipItemLayer.sizeDelta = new Vector2(width, _selectGunshipItemLayer.rect.height);
                }
            }        
        }
    }
}
