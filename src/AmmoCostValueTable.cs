/*
 * Holds ammo cost rows loaded from a JSON resource and looks up a cost by the pair of cost index
 * and weapon type. LoadJson appends every row to a list and scales the cost by 0.0001 on the way
 * in, and FindData scans that list in order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
    public class AmmoCostValueElem
    {
        public AmmoCostValueElem()
        {
        }

        public int AmmoCostValueIndex { get; set; }

        public int WeaponType { get; set; }

        public float AmmoCostValue { get; set; }
    }

    public class AmmoCostValueTable
    {
        /// <summary>
        /// Rows are matched on two fields, so they sit in a list; duplicate pairs are all kept, and
        /// FindData only ever returns the first of them.
        /// </summary>
        private List<AmmoCostValueElem> _lstAmmocostValue = new List<AmmoCostValueElem>();

        public AmmoCostValueTable()
        {
        }

        /// <summary>
        /// Each call appends, so loading twice doubles the rows; an exception partway through keeps
        /// the rows added before it.
        /// </summary>
        public void LoadJson(string fileName)
        {
            TextAsset textAsset = Singleton<ResourceManager>.instance.LoadResource<TextAsset>(fileName, false, true);
            if ((UnityEngine.Object)textAsset != (UnityEngine.Object)null)
            {
                try
                {
                    LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(textAsset.text);
                    for (int index = 0; index < jsonData.Count; ++index)
                    {
                        AmmoCostValueElem ammoCostValueElem = LitJson.JsonMapper.ToObject<AmmoCostValueElem>(jsonData[index].ToJson());
                        // A stored 2500 becomes 0.25, and 10000 becomes 1.0.
                        ammoCostValueElem.AmmoCostValue *= 0.0001f;
                        this._lstAmmocostValue.Add(ammoCostValueElem);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("  Exception caught: {0}", (object)ex.Message);
                }
            }
        }

        /// <summary>
        /// Linear scan where the first row matching both index and weapon type wins; 0 is returned
        /// when none matches, and a caller cannot tell that apart from a row whose cost is zero.
        /// </summary>
        public float FindData(int index, int weapontype)
        {
            int count = this._lstAmmocostValue.Count;
            for (int index1 = 0; index1 < count; ++index1)
            {
                if (this._lstAmmocostValue[index1].AmmoCostValueIndex == index && this._lstAmmocostValue[index1].WeaponType == weapontype)
                    return this._lstAmmocostValue[index1].AmmoCostValue;
            }
            return 0.0f;
        }
    }
}
