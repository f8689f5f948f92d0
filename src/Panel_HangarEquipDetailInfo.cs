/*
 * Shows or hides one weapon detail view picked by baseIndex; view 0 is treated as the equipped
 * view and the others as select views.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TELRATO.UI;

namespace TELRATO
{
    public class Panel_HangarEquipDetailInfo : Panel
    {
        [Serializable]
        public class Inspactor
        {
            public Item_HangarWeaponDetailInfo[] _weaponDetail;
        }
        [SerializeField] Inspactor _inspactor = new Inspactor();

        public void SetWeaponData(bool isShow, int baseIndex, int weaponIndex = 0, long itemSN = 0)
        {
            bool isEquip = false;

            // Only index 0 gets isEquip true, which sets the equip title and button text in
            // Item_HangarWeaponDetailInfo.
            if(baseIndex == 0)
            {
                isEquip = true;
            }
            // When hiding, weaponIndex and itemSN are ignored, so the defaults are enough;
            // baseIndex must be inside the array in both cases.
            if (isShow)
            {
                _inspactor._weaponDetail[baseIndex].gameObject.SetActive(true);
                _inspactor._weaponDetail[baseIndex].SetWeaponData(weaponIndex, itemSN, isEquip);
            }
            else
            {
                _inspactor._weaponDetail[baseIndex].gameObject.SetActive(false);
            }
        }
        

      
    }
}
