/*
 * Loads the use-limit groups from the "table_UseLimit" JSON array into a dictionary keyed by group
 * index. Each row is read into UseLimitGroupJson, its three string columns are turned into int
 * lists by TableManager.ConvertStringToIntList, and the result is stored as UseLimitGroupData.
 * GetData looks a group up afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

using LitJson;


namespace TELRATO
{
    public class UseLimitGroupData
    {
        public int _UseLimitGroupIndex = 0;
        public int _CalculateType = 0;
        public List<int> _LimitTypes = null;
        public List<int> _LimitKinds = null;
        public List<int> _LimitValues = null;
    }

    public class UseLimitGroupJson
    {
        public int          UseLimitGroupIndex;
        public int          CalculateType;
        public string       LimitType;
        public string       LimitKind;
        public string       LimitValue;
    }

    public class UseLimitGroupTable
    {
        Dictionary<int, UseLimitGroupData> _dicUseLimitGroupTable = new Dictionary<int, UseLimitGroupData>();

        public UseLimitGroupTable ()
        { }

        public void CreateTable()
        {
            // If the resource is not found, the dictionary stays empty, and GetData returns null
            // for every index.
            var getTableText = Singleton<ResourceManager>.instance.LoadResource<TextAsset>("table_UseLimit", false, true);

            if (getTableText != null)
            {
                try
                {
                    JsonData load_data = JsonMapper.ToObject(getTableText.text);

                    for (int a = 0; a < load_data.Count; ++a)
                    {
                        UseLimitGroupJson getJson = JsonMapper.ToObject<UseLimitGroupJson>(load_data[a].ToJson());
                        UseLimitGroupData Data = new UseLimitGroupData();

                        Data._UseLimitGroupIndex = getJson.UseLimitGroupIndex;
                        Data._CalculateType = getJson.CalculateType;
                        Data._LimitTypes = TableManager.ConvertStringToIntList(getJson.LimitType);
                        Data._LimitKinds = TableManager.ConvertStringToIntList(getJson.LimitKind);
                        Data._LimitValues = TableManager.ConvertStringToIntList(getJson.LimitValue);

                        // Add throws on a repeated group index. The catch then logs the error and
                        // the loop stops, keeping only the rows added before it.
                        _dicUseLimitGroupTable.Add(Data._UseLimitGroupIndex, Data);
                    }
                }
                catch (System.Exception e)
                {
                    Debug.LogError("StageBaseManager Exception caught: " + e.Message);
                }
            }
        }

        /// <summary>
        /// An unknown index gives null rather than an exception.
        /// </summary>
        public UseLimitGroupData GetData(int index)
        {
            if ( _dicUseLimitGroupTable.ContainsKey(index) == true )
                return _dicUseLimitGroupTable[index];

            return null;
        }
    }
}
