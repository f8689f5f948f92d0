/*
 * Reads a JSON array of target rows into TargetManagerData objects keyed by index. Each raw row is
 * read as integers and copied field by field, and only the damage value is rescaled.
 * TargetManagerGroupTable.Find reaches these rows through TableManager's targetManagerTable.
 * LoadJson must run before any lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace TELRATO
{
    /// <summary>
    /// How a weapon fares against one kind of target: TargetType is an EUnitType value and
    /// TargetIndex a unit index (0 = every unit of that type). The damage factor is read in
    /// ten-thousandths (10000 = 1.0).
    /// </summary>
    public class TargetManagerData
    {
        public int _iTargetManagerIndex { get; set; }
        public int _iTargetType { get; set; }
        public int _iTargetIndex { get; set; }
        /// <summary>
        /// LoadJson has already scaled this value: a raw 15000 arrives here as 1.5.
        /// </summary>
        public float _fDamageAddValue { get; set; }
        public int _iGuideAccuracy { get; set; }
    }

    /// <summary>
    /// Target rows keyed by TargetManagerIndex, loaded from table_TargetManager.
    /// </summary>
    public class TargetManagerTable
    {
        /// <summary>
        /// Shape of one raw row.
        /// </summary>
        class TargetManagerJson
        {
            public TargetManagerJson() { }
            public int TargetManagerIndex { get; set; }
            public int TargetType { get; set; }
            public int TargetIndex { get; set; }
            /// <summary>
            /// Raw integer form, before LoadJson scales it into _fDamageAddValue.
            /// </summary>
            public int DamageAddValue { get; set; }
            public int GuideAccuracy { get; set; }
        }

        private Dictionary<int, TargetManagerData> _dicTargetManager = new Dictionary<int, TargetManagerData>();

        public TargetManagerTable()
        {
        }

        public void LoadJson(string fileName)
        {
            TextAsset textAsset = Singleton<ResourceManager>.instance.LoadResource<TextAsset>(fileName, false, true);
            // A missing asset leaves the table empty without logging here, so every Find returns
            // null.
            if (textAsset == null)
            {
                return;
            }

            try
            {
                JsonData jsonDatas = JsonMapper.ToObject(textAsset.text);
                for (int i = 0; i < jsonDatas.Count; ++i)
                {
                    TargetManagerJson json = JsonMapper.ToObject<TargetManagerJson>(jsonDatas[i].ToJson());
                    TargetManagerData data = new TargetManagerData();
                    data._iTargetManagerIndex = json.TargetManagerIndex;
                    data._iTargetType = json.TargetType;
                    data._iTargetIndex = json.TargetIndex;
                    // Multiplying by 0.0001 turns ten-thousandths into a factor: 2500 becomes 0.25
                    // and 10000 becomes 1.0.
                    data._fDamageAddValue = json.DamageAddValue * 0.0001f;
                    data._iGuideAccuracy = json.GuideAccuracy;
                    // A repeated index makes Add throw, and the catch below ends the load with the
                    // earlier rows kept.
                    _dicTargetManager.Add(data._iTargetManagerIndex, data);
                }
            }
            catch (Exception e)
            {
                Debug.LogError("TargetManagerTable Exception caught: " + e.Message);
            }
        }

        public TargetManagerData Find(int index)
        {
            TargetManagerData data = null;
            // An unknown index gives null, and TargetManagerGroupTable.Find skips such entries.
            _dicTargetManager.TryGetValue(index, out data);
            return data;
        }
    }
}
