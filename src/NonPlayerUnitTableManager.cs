/*
 * Builds an in-memory lookup of non-player unit definitions from the "table_NonPlayerUnit" text
 * resource and answers queries by unit Index. CreateTable must run first: it parses the resource
 * as a JSON array, deserializes each element into a NonPlayerUnitTable row, copies that into a new
 * NonPlayerUnitData and adds it to the dictionary. GetData only reads that dictionary and returns
 * null for any Index that was not loaded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace TELRATO
{
    public class NonPlayerUnitTableManager
    {
        /// <summary>
        /// Keyed by NonPlayerUnitData.Index and filled only by CreateTable, never cleared, so a
        /// second CreateTable call fails on the first already-present key.
        /// </summary>
        private Dictionary<int, NonPlayerUnitData> _nonPlayerUnitTables = new Dictionary<int, NonPlayerUnitData>();

        public NonPlayerUnitTableManager()
        {
        }

        public void CreateTable()
        {
            // When the resource does not load, the method returns with the table empty and nothing
            // logged.
            TextAsset textAsset = Singleton<ResourceManager>.instance.LoadResource<TextAsset>("table_NonPlayerUnit", false, true);
            if (textAsset != null)
            {
                try
                {
                    JsonData jsonData = JsonMapper.ToObject(textAsset.text);
                    for (int i = 0; i < jsonData.Count; i++)
                    {
                        // Each array element is serialized back to JSON text so the typed mapper
                        // can read it as one row object.
                        NonPlayerUnitTable nonPlayerUnitTable = JsonMapper.ToObject<NonPlayerUnitTable>(jsonData[i].ToJson());
                        NonPlayerUnitData nonPlayerUnitData = new NonPlayerUnitData();
                        nonPlayerUnitData.Index = nonPlayerUnitTable.Index;
                        nonPlayerUnitData.UnitType = nonPlayerUnitTable.UnitType;
                        nonPlayerUnitData.Faction = nonPlayerUnitTable.Faction;
                        nonPlayerUnitData.Name = nonPlayerUnitTable.Name;
                        nonPlayerUnitData.HP = nonPlayerUnitTable.HP;
                        nonPlayerUnitData.ArmorPower = nonPlayerUnitTable.ArmorPower;
                        nonPlayerUnitData.ShieldIndex = nonPlayerUnitTable.ShieldIndex;
                        nonPlayerUnitData.SensorRadius = nonPlayerUnitTable.SensorRadius;
                        nonPlayerUnitData.ResponseRange = nonPlayerUnitTable.ResponseRange;
                        nonPlayerUnitData.DetectionResistance = nonPlayerUnitTable.DetectionResistance;
                        nonPlayerUnitData.VehicleMoveIndex = nonPlayerUnitTable.VehicleMoveIndex;
                        nonPlayerUnitData.WeaponIndexList1 = nonPlayerUnitTable.WeaponIndexList1;
                        nonPlayerUnitData.WeaponIndexList2 = nonPlayerUnitTable.WeaponIndexList2;
                        nonPlayerUnitData.WeaponIndexList3 = nonPlayerUnitTable.WeaponIndexList3;
                        nonPlayerUnitData.WeaponIndexList4 = nonPlayerUnitTable.WeaponIndexList4;
                        nonPlayerUnitData.UnitIndicatorLength = nonPlayerUnitTable.UnitIndicatorLength;
                        nonPlayerUnitData.HpBarLength = nonPlayerUnitTable.HpBarLength;
                        nonPlayerUnitData.SpBarLength = nonPlayerUnitTable.SpBarLength;
                        nonPlayerUnitData.isDisplayRadarDot = nonPlayerUnitTable.isDisplayRadarDot;
                        nonPlayerUnitData.isAutoTargetable = nonPlayerUnitTable.isAutoTargetable;
                        nonPlayerUnitData.isAimAssistTarget = nonPlayerUnitTable.isAimAssistTarget;
                        nonPlayerUnitData.DestructionDamageIndex = nonPlayerUnitTable.DestructionDamageIndex;
                        nonPlayerUnitData.DestructionSound = nonPlayerUnitTable.DestructionSound;
                        nonPlayerUnitData.EMPDamageFX = nonPlayerUnitTable.EMPDamageFX;
                        // The item lists and the drop probabilities arrive as strings in the row
                        // and are the only columns converted; every other column is copied
                        // unchanged.
                        nonPlayerUnitData.ItemBaseIndexList0 = TableManager.ConvertStringToIntList(nonPlayerUnitTable.ItemBaseIndexList0);
                        nonPlayerUnitData.ItemBaseIndexList1 = TableManager.ConvertStringToIntList(nonPlayerUnitTable.ItemBaseIndexList1);
                        nonPlayerUnitData.ItemBaseIndexList2 = TableManager.ConvertStringToIntList(nonPlayerUnitTable.ItemBaseIndexList2);
                        nonPlayerUnitData.ItemBaseIndexList3 = TableManager.ConvertStringToIntList(nonPlayerUnitTable.ItemBaseIndexList3);
                        nonPlayerUnitData.ItemBaseIndexList4 = TableManager.ConvertStringToIntList(nonPlayerUnitTable.ItemBaseIndexList4);
                        nonPlayerUnitData.ItemBaseIndexList5 = TableManager.ConvertStringToIntList(nonPlayerUnitTable.ItemBaseIndexList5);
                        nonPlayerUnitData.DropBaseHeight = nonPlayerUnitTable.DropBaseHeight;
                        nonPlayerUnitData.DropRadius = nonPlayerUnitTable.DropRadius;
                        nonPlayerUnitData.DropProbabilityList = TableManager.ConvertStringToIntList(nonPlayerUnitTable.DropProbabilityList);
                        // Dictionary.Add throws ArgumentException when two rows share an Index,
                        // which jumps to the catch below and skips all remaining rows.
                        this._nonPlayerUnitTables.Add(nonPlayerUnitData.Index, nonPlayerUnitData);
                    }
                }
                catch (Exception exception)
                {
                    // Any failure, whether malformed JSON, a row that does not map, or a duplicate
                    // Index, is only logged. Rows added before it stay in the table, and the
                    // exception is not rethrown.
                    Debug.LogError("NonPlayerUnitTableManager Exception caught: " + exception.Message);
                }
            }
        }

        public NonPlayerUnitData GetData(int index)
        {
            NonPlayerUnitData result = null;
            // A missing index yields null rather than an exception, so callers must check the
            // result.
            if (this._nonPlayerUnitTables.ContainsKey(index))
            {
                result = this._nonPlayerUnitTables[index];
            }
            return result;
        }
    }
}
