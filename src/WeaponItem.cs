/*
 * Weapon inventory item. Construction records it as an unused Weapon of the lowest grade, with
 * count 1 and a newly generated SN, and loads its weapon table row by the same index.
 */
namespace TELRATO
{
    /// <summary>
    /// 마운트아이템(무기) 클래스
    /// </summary>
    public class WeaponItem : ItemBase
    {
        public WeaponBaseData _weaponBaseData;
        public WeaponItem(int iWeaponIndex)
        {
            // Unit base index 0 is used when no owner is given.
            Init(iWeaponIndex, 0);
        }

        public WeaponItem(int iWeaponIndex, int iUnitBaseIndex)
        {
            Init(iWeaponIndex, iUnitBaseIndex);
        }

        public void Init(int iItemTypeIndex, int iUnitBaseIndex)
        {
            InitItemBase(ENoMoreType.Weapon, iItemTypeIndex, (int)EGradeType.GRADE_00, iUnitBaseIndex, false, 1);

            _weaponBaseData = Singleton<TableManager>.instance.weaponbasetable.FindIndex(iItemTypeIndex);
            
        }

        /// <summary>
        /// 유닛에 무기장착.
        /// </summary>
        public override void Equip(int iUnitBaseIndex)
        {
            base.Equip(iUnitBaseIndex);
        }
    }
}
