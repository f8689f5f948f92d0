/*
 * Loads a JSON array of weapon-probability rows into a dictionary keyed by each row's Index and
 * answers lookups by that key. LoadJson must run before Find or FindToList, since both read only
 * what it stored. It scales each of the four probability fields by 0.001 as it loads, so every
 * lookup sees the scaled values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
    public class AirplaneWeaponSelectIndexTable
    {
        private Dictionary<int, WeaponProbAbilityElem> _Dictionary = new Dictionary<int, WeaponProbAbilityElem>();
        private readonly string _FileName = "table_AirplaneWeaponSelect";

        public AirplaneWeaponSelectIndexTable()
        {
        }

        /// <summary>
        /// Calling it a second time re-adds the same keys, so the first row throws and is caught,
        /// which leaves the table as the first call left it.
        /// </summary>
        public void LoadJson()
        {
            TextAsset textAsset = Singleton<ResourceManager>.instance.LoadResource<TextAsset>(_FileName, false, true);
            if ((UnityEngine.Object)textAsset != (UnityEngine.Object)null)
            {
                try
                {
                    LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(textAsset.text);
                    for (int index = 0; index < jsonData.Count; ++index)
                    {
                        WeaponProbAbilityElem weaponProbAbilityElem = LitJson.JsonMapper.ToObject<WeaponProbAbilityElem>(jsonData[index].ToJson());
                        // Scales the stored whole numbers down by a thousand: a row value of 250
                        // becomes 0.25, and 1000 becomes 1.0.
                        weaponProbAbilityElem.Weapon1Probability *= 0.001f;
                        weaponProbAbilityElem.Weapon2Probability *= 0.001f;
                        weaponProbAbilityElem.Weapon3Probability *= 0.001f;
                        weaponProbAbilityElem.Weapon4Probability *= 0.001f;
                        // A repeated Index makes Add throw; the catch below logs it, and the rows
                        // after it are skipped while rows already added stay.
                        this._Dictionary.Add(weaponProbAbilityElem.Index, weaponProbAbilityElem);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("  Exception caught: {0}", (object)ex.Message);
                }
            }
        }

        /// <summary>
        /// Returns null when the index was never loaded, including when LoadJson was not called or
        /// the resource was missing.
        /// </summary>
        public WeaponProbAbilityElem Find(int index)
        {
            WeaponProbAbilityElem weaponProbAbilityElem = (WeaponProbAbilityElem)null;
            if (this._Dictionary.ContainsKey(index))
                weaponProbAbilityElem = this._Dictionary[index];
            return weaponProbAbilityElem;
        }

        /// <summary>
        /// Builds a new list on each call in fixed slot order, weapon 1 to weapon 4, so position i
        /// holds weapon i+1's scaled probability; an unknown index gives null rather than an empty
        /// list.
        /// </summary>
        public List<float> FindToList(int index)
        {
            List<float> floatList = (List<float>)null;
            if (this._Dictionary.ContainsKey(index))
            {
                WeaponProbAbilityElem probAbilityElem = this._Dictionary[index];
                floatList = new List<float>();
                floatList.Add(probAbilityElem.Weapon1Probability);
                floatList.Add(probAbilityElem.Weapon2Probability);
                floatList.Add(probAbilityElem.Weapon3Probability);
                floatList.Add(probAbilityElem.Weapon4Probability);
            }
            return floatList;
        }
    }
}
