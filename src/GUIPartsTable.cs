/*
 * Loads GUI part rows from a JSON resource into a list and returns, for a player unit and part
 * type, the row's name string index or icon. Both public getters go through the private GetIndex,
 * which finds the row's position, and both return -1 when no row matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
    public class GUIPartsData
    {
        public int PlayerUnitIndex;
        public int PartsType;
        public int NameStringIndex;
        public int Icon;
    }

    public class GUIPartsTable
    {
        /// <summary>
        /// Rows are matched on two fields, so they are kept in file order in a list; when a pair is
        /// duplicated, only the first row is reachable.
        /// </summary>
        private List<GUIPartsData> _listGUIPartsData = new List<GUIPartsData>();

        public GUIPartsTable()
        {
        }

        /// <summary>
        /// Appends on every call; a parse failure is logged and keeps the rows read before it.
        /// </summary>
        public void LoadJson(string strFileName)
        {
            TextAsset textAsset = Singleton<ResourceManager>.instance.LoadResource<TextAsset>(strFileName, false, true);
            if ((UnityEngine.Object)textAsset != (UnityEngine.Object)null)
            {
                try
                {
                    LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(textAsset.text);
                    int count = jsonData.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        GUIPartsData partsData = LitJson.JsonMapper.ToObject<GUIPartsData>(jsonData[index].ToJson());
                        this._listGUIPartsData.Add(partsData);
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogError((object)("GUIPartsData Exception caught: " + ex.Message));
                }
            }
        }

        /// <summary>
        /// -1 means there is no row for this unit and part type.
        /// </summary>
        public int GetStringIndex(int unitIndex, int partsType)
        {
            int index = this.GetIndex(unitIndex, partsType);
            if (index >= 0)
                return this._listGUIPartsData[index].NameStringIndex;
            return -1;
        }

        public int GetIconIndex(int unitIndex, int partsType)
        {
            int index = this.GetIndex(unitIndex, partsType);
            if (index >= 0)
                return this._listGUIPartsData[index].Icon;
            return -1;
        }

        /// <summary>
        /// Returns the position of the first row whose PlayerUnitIndex and PartsType both match, or
        /// -1. The scan breaks at the first hit, so a lookup costs at most one pass over the rows.
        /// </summary>
        private int GetIndex(int unitIndex, int partsType)
        {
            int index1 = -1;
            int count = this._listGUIPartsData.Count;
            for (int index2 = 0; index2 < count; ++index2)
            {
                if (this._listGUIPartsData[index2].PlayerUnitIndex == unitIndex && this._listGUIPartsData[index2].PartsType == partsType)
                {
                    index1 = index2;
                    break;
                }
            }
            return index1;
        }
    }
}
