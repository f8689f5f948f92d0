using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// 모듈의 강화 및 조합을 담담하는 모듈 늬앙.
    /// </summary>
    public class ModuleProcessor
    {
		public static int _MaxCount = 10000;

        /// <summary>
        /// 모듈 구매시 - 모듈 생성.
        /// </summary>
        public static void BuyModule(ModuleElem moduleTableData)
        {
            Singleton<ItemManager>.instance.CreateItem(EItemType.Module, 1, 0, 0, moduleTableData.ModuleIndex, 0);
        }
		
		/// <summary>
		/// 유닛에 장착해제된 모듈을 처리.
		/// </summary>
		public static void RemoveModule(int unitIndex, int slotCount, long moduleSN, bool delete)
		{
		    List<ItemContext> unitList = Singleton<InventoryManager>.instance.FindItemListOfType(EItemType.Unit);
            foreach (ItemContext itemContext in unitList)
            {
				// 유닛을 인덱스로 찾아 장착해제된 슬롯을 0으로 처리.
			    UnitElem unitItem = (UnitElem)itemContext.ItemInfo;
			    if (unitItem.ItemIndex == unitIndex)
                {
			        // Only the first unit with a matching index is changed; slotCount must be a
			        // valid index into its slot list.
			        unitItem.GetModuleSlotSNList()[slotCount] = 0;
                    break;
                }
            }
			
			// Unequipping does not delete the module unless delete is true.
			if(delete)
			{
				DeleteModule(moduleSN);
			}
		}
		
		/// <summary>
		/// 파라메터로 모듈을 삭제한다.
		/// </summary>
		public static void DeleteModule(long moduleSN)
		{
		    Singleton<InventoryManager>.instance.RemoveItem(EItemType.Module, moduleSN);
		}
		
		/// <summary>
		/// 모듈의 조합을 처리.
		/// </summary>
		public static void MixModule(ModuleItemElem targetModule, List<ModuleItemElem> materialModules)
        {
			//재료 더하기
			int addMaxEnchantEXP = 0;
			// Materials missing from the table add no EXP but are still deleted below.
			for (int i = 0, count = materialModules.Count; i < count; ++i)
			{
                ModuleElem materialTable = Singleton<TableManager>.instance.moduleTable.FindIndex(materialModules[i].ItemIndex);
				if(materialTable != null)
				{
                    addMaxEnchantEXP += materialTable.AddEnchantEXP;
				}
			}
			
			//결과값을 목표 모듈에 적용
            ModuleElem targetModuleTable = Singleton<TableManager>.instance.moduleTable.FindIndex(targetModule.ItemIndex);
            targetModule.ModuleEXP += addMaxEnchantEXP;

            // EXP is capped at the target's max, so any extra EXP from the materials is lost.
            // Example: 90 + 30 with a max of 100 gives 100.
            if (targetModule.ModuleEXP > targetModuleTable.MaxEnchantEXP)
				targetModule.ModuleEXP = targetModuleTable.MaxEnchantEXP;
			
			// 재료 모듈 제거.
			for (int i = 0, count = materialModules.Count; i < count; ++i)
			{
				DeleteModule(materialModules[i].ItemSN);
			}
        }
        
        /// <summary>
        /// 모듈의 주화에 의한 데이터 변경.
        /// </summary>
        public static void UpgradeModule(ModuleItemElem targetModule)
        {
            // The next tier is assumed to be the next table index, ItemIndex + 1.
            ModuleElem targetModuleTable = Singleton<TableManager>.instance.moduleTable.FindIndex(targetModule.ItemIndex + 1);
            if (targetModuleTable == null)
            {
                Debug.LogError("다음티어 모듈 데이터가 없습니다.");
                return;
            }

            // Only the index changes; EXP is carried over as it was.
            targetModule.ItemIndex++;
        }
    }
}
