/*
 * Loads turret limit rows from a JSON array, mapping each directly onto TurretMoveBaseData by
 * matching property names, and keys them by TurretMoveIndex for Find. Values are kept exactly as
 * read, with no unit conversion or range check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace TELRATO
{
    /// <summary>
    /// Turret limits of a weapon: angles in degrees, angular velocities in degrees per second.
    /// </summary>
    public class TurretMoveBaseData
    {
        public int TurretMoveIndex { get; set; }
        public float HorizontalAngularVelocity { get; set; }
        public float VerticalAngularVelocity { get; set; }
        public float MaxHorizontalAngle { get; set; }
        public float MaxPositiveVerticalAngle { get; set; }
        public float MaxNegativeVerticalAngle { get; set; }
        public float AngleOfAttack { get; set; }
    }

    /// <summary>
    /// Turret rows keyed by TurretMoveIndex, loaded from table_TurretMoveBase.
    /// </summary>
    public class TurretMoveBaseTable
    {
        private Dictionary<int, TurretMoveBaseData> _dicTurretMoveBase = new Dictionary<int, TurretMoveBaseData>();

        public TurretMoveBaseTable()
        {
        }

        public void LoadJson(string fileName)
        {
            TextAsset textAsset = Singleton<ResourceManager>.instance.LoadResource<TextAsset>(fileName, false, true);
            if (textAsset == null)
            {
                // With no asset the table stays empty, and Find then returns null for every index.
                return;
            }

            try
            {
                JsonData jsonDatas = JsonMapper.ToObject(textAsset.text);
                for (int i = 0; i < jsonDatas.Count; ++i)
                {
                    // Each element is written back to JSON text and mapped again, so every row
                    // becomes a separate data object.
                    TurretMoveBaseData data = JsonMapper.ToObject<TurretMoveBaseData>(jsonDatas[i].ToJson());
                    // A repeated TurretMoveIndex throws here, which ends the load with the earlier
                    // rows kept.
                    _dicTurretMoveBase.Add(data.TurretMoveIndex, data);
                }
            }
            catch (Exception e)
            {
                Debug.LogError("TurretMoveBaseTable Exception caught: " + e.Message);
            }
        }

        public TurretMoveBaseData Find(int index)
        {
            TurretMoveBaseData data = null;
            _dicTurretMoveBase.TryGetValue(index, out data);
            // Null when the index was never loaded.
            return data;
        }
    }
}
