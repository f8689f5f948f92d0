/*
 * Pairs a unit reference with a distance value and provides three static comparison methods that
 * fit List.Sort-style delegates. They order entries by ascending distance, by descending hp, or by
 * ascending hp. Each returns -1, 0 or 1, and ties return 0.
 */
namespace TELRATO
{
    /// <summary>
    /// 자동발사에서 사용하는 WeaponManager에서 사용.. 
    /// 유닛 Ref와 유닛과의 거리변수(정렬에 사용가능)를 가짐
    /// </summary>
    public class AutoFireEnemyUnit
    {
        public Unit _unit;
        /// <summary>
        /// No method here computes this value; DistanceCompare only reads it, so nearer units sort
        /// first.
        /// </summary>
        public float _fDistance; 

        public static int DistanceCompare( AutoFireEnemyUnit src, AutoFireEnemyUnit dest )
        {
            int result = 0;

            if( src._fDistance > dest._fDistance )
            {
                result = 1;
            }
            else if( src._fDistance < dest._fDistance )
            {
                result = -1;
            }

            return result;
        }

        /// <summary>
        /// The signs are inverted so higher hp sorts first: hp 50 against 30 returns -1, placing 50
        /// ahead.
        /// </summary>
        public static int MaxHpCompare( AutoFireEnemyUnit src, AutoFireEnemyUnit dest )
        {
            int result = 0;

            // Both comparers read hp through _unit, so every entry needs a non-null unit.
            if( src._unit.hp > dest._unit.hp )
            {
                result = -1;
            }
            else if( src._unit.hp < dest._unit.hp )
            {
                result = 1;
            }

            return result;
        }

        public static int MinHpCompare( AutoFireEnemyUnit src, AutoFireEnemyUnit dest )
        {
            int result = 0;

            if( src._unit.hp > dest._unit.hp )
            {
                result = 1;
            }
            else if( src._unit.hp < dest._unit.hp )
            {
                result = -1;
            }

            return result;
        }
    }
}
