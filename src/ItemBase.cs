/*
 * Base record for an inventory item. It holds a serial number that pockets use as their dictionary
 * key, plus type, table index, grade, owning unit index, use flag and count. Subclasses fill these
 * through one of two InitItemBase overloads. Use and Equip are virtual and by default only set the
 * use flag or the unit index.
 */
namespace TELRATO
{
    /// <summary>
    /// 아이템 베이스 클래스.
    /// </summary>
    public class ItemBase
    {
        public long SN { get; set; }
        public ENoMoreType _eItemType;
        public int     _iItemTypeIndex;      //자신이 참조할 테이블의 인덱스.
        public int     _iGrade;
        public long    _iUnitBaseIndex; 
        public bool    _bUse;
        public int     _iCount;
        
        public ItemBase()
        {}

        protected void InitItemBase(ENoMoreType eItemType, int iItemTypeIndex, int iGrade, 
            long iEquipUnitBaseIndex, bool bUse, int iCount)
        {
            // A new SN is derived from the current time. The overload below keeps a given SN, for
            // rebuilding an existing item.
            SN               = Utility.TimeToSerialNumber();
            _eItemType       = eItemType;
            _iItemTypeIndex  = iItemTypeIndex;
            _iGrade          = iGrade;
            _iUnitBaseIndex  = iEquipUnitBaseIndex;
            _bUse            = bUse;
            _iCount          = iCount;
        }

        protected void InitItemBase(long sn, ENoMoreType eItemType, int iItemTypeIndex, int iGrade,
           long iEquipUnitBaseIndex, bool bUse, int iCount)
        {
            SN = sn;
            _eItemType = eItemType;
            _iItemTypeIndex = iItemTypeIndex;
            _iGrade = iGrade;
            _iUnitBaseIndex = iEquipUnitBaseIndex;
            _bUse = bUse;
            _iCount = iCount;
        }

        /// <summary>
        /// 아이템을 사용합니다.
        /// </summary>
        public virtual void Use()
        {
            _bUse = true;
        }

        /// <summary>
        /// 아이템을 장착합니다.
        /// </summary>
        public virtual void Equip( int iUnitBaseIndex )
        {
            _iUnitBaseIndex = iUnitBaseIndex;
        }
    }

}
