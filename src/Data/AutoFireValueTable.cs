/*
 * Builds an in-memory lookup from a JSON array asset. LoadJson maps each array element to a row
 * object and stores it under its own index, and Find answers from that dictionary. Call LoadJson
 * first, since the dictionary starts empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace TELRATO
{
    /// <summary>
    /// Auto-fire rows keyed by AutoFireValueIndex, loaded from table_AutoFireValue.
    /// </summary>
    public class AutoFireValueTable
    {
        private Dictionary<int, AutoFireValueData> _dicAutoFireValue = new Dictionary<int, AutoFireValueData>();

        public AutoFireValueTable()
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
                    AutoFireValueData data = JsonMapper.ToObject<AutoFireValueData>(jsonDatas[i].ToJson());
                    // A repeated index makes Add throw, which ends the load with the earlier rows
                    // kept.
                    _dicAutoFireValue.Add(data.AutoFireValueIndex, data);
                }
            }
            catch (Exception e)
            {
                Debug.LogError("AutoFireValueTable Exception caught: " + e.Message);
            }
        }

        public AutoFireValueData Find(int index)
        {
            AutoFireValueData data = null;
            // An unknown index leaves data null, so callers get null instead of an exception.
            _dicAutoFireValue.TryGetValue(index, out data);
            return data;
        }
    }
}
