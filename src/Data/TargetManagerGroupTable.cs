using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace TELRATO
{
    /// <summary>
    /// Target groups keyed by TargetManagerGroupIndex, loaded from table_TargetManagerGroup; each
    /// names the TargetManager rows a weapon uses.
    /// </summary>
    public class TargetManagerGroupTable
    {
        /// <summary>
        /// Shape of one raw row; TargetManagerIndex is a ';'-separated list.
        /// </summary>
        class TargetManagerGroupJson
        {
            public TargetManagerGroupJson() { }
            public int TargetManagerGroupIndex { get; set; }
            public string TargetManagerIndex { get; set; }
        }

        private Dictionary<int, List<int>> _dicTargetManagerGroup = new Dictionary<int, List<int>>();

        public TargetManagerGroupTable()
        {
        }

        public void LoadJson(string fileName)
        {
            TextAsset textAsset = Singleton<ResourceManager>.instance.LoadResource<TextAsset>(fileName, false, true);
            if (textAsset == null)
            {
                return;
            }

            try
            {
                JsonData jsonDatas = JsonMapper.ToObject(textAsset.text);
                for (int i = 0; i < jsonDatas.Count; ++i)
                {
                    TargetManagerGroupJson json = JsonMapper.ToObject<TargetManagerGroupJson>(jsonDatas[i].ToJson());
                    _dicTargetManagerGroup.Add(json.TargetManagerGroupIndex, TableManager.ConvertStringToIntList(json.TargetManagerIndex));
                }
            }
            catch (Exception e)
            {
                Debug.LogError("TargetManagerGroupTable Exception caught: " + e.Message);
            }
        }

        /// <summary>
        /// The group's row for the target: one naming this unit index first, else one for every
        /// unit of the type (index 0); null when the group has neither.
        /// </summary>
        public TargetManagerData Find(int groupIndex, int targetType, int targetIndex)
        {
            List<int> list = null;
            if (!_dicTargetManagerGroup.TryGetValue(groupIndex, out list))
            {
                return null;
            }

            TargetManagerData typeData = null;
            for (int i = 0, iMax = list.Count; i < iMax; ++i)
            {
                TargetManagerData data = Singleton<TableManager>.instance.targetManagerTable.Find(list[i]);
                if (data == null || data._iTargetType != targetType)
                {
                    continue;
                }

                if (data._iTargetIndex == targetIndex)
                {
                    return data;
                }
                if (data._iTargetIndex == 0 && typeData == null)
                {
                    typeData = data;
                }
            }
            return typeData;
        }
    }
}
