/*
 * Generic loader that groups JSON rows of any mapped type T under an integer read from a named
 * field. Rows sharing that value are collected in one list in file order, and the indexer returns
 * that list or null.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace TELRATO
{
    public class MultiMapTable<T>
    {
        private Dictionary<int, List<T>> _Table = new Dictionary<int, List<T>>();

        /// <summary>
        /// key names the JSON field used for grouping; it is read from the raw element, so it need
        /// not be a member of T.
        /// </summary>
        public void LoadTable(string fileName, string key)
        {
            TextAsset jsonText = ResourceManager.instance.LoadResource<TextAsset>(fileName, false, true);

            if(jsonText != null)
            {
                try
                {
                    JsonData data = JsonMapper.ToObject(jsonText.text);
                    for(int i = 0; i < data.Count; ++i)
                    {
                        T info = JsonMapper.ToObject<T>(data[i].ToJson());
                        // The field is turned to text and parsed, so a missing field or a
                        // non-numeric value throws, and the catch ends the load.
                        int id = Convert.ToInt32(data[i][key].ToString());

                        List<T> list = null;
                        if(_Table.ContainsKey(id))
                        {
                            list = _Table[id];
                        }
                        else
                        {
                            list = new List<T>();
                            _Table.Add(id, list);
                        }

                        // Appending in read order keeps each list in the same order as the file.
                        list.Add(info);
                    }
                }
                catch(Exception e) { UnityEngine.Debug.LogError("MultiMapTable failed to load " + fileName + ": " + e); }
            }
        }

        /// <summary>
        /// Returns the stored list itself, not a copy, or null when no row had this key.
        /// </summary>
        public List<T> this[int key]
        {
            get
            {
                List<T> ret = null;
                if(_Table.ContainsKey(key))
                {
                    ret = _Table[key];
                }

                return ret;
            }
        }
    }
}
