/*
 * Pocket for weapon items. Both constructors set the type to Weapon, and the sized one also
 * records the capacity.
 */
using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// 유닛의 무기 인벤토리 클래스.
    /// </summary>
    public class WeaponPocket : Pocket
    {
        public WeaponPocket() 
        {
            _ePocketType = EPocketType.Weapon;
        }

        public WeaponPocket(int iSize) 
        {
            _ePocketType = EPocketType.Weapon;
            InitSize(iSize);
        }
    }
}
