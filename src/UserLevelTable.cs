/*
 * Holds the user level rows loaded from JSON, sorted by level number. It offers two lookups that
 * work differently: GetRequiredExp searches by level number, while Find indexes the sorted list by
 * position.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using LitJson;

namespace TELRATO
{
    public class UserLevelData
    {
        public int      UserLevelNum;
        public int      RequiredUserExpValue;
    }

    public class UserLevelTable
    {
        List<UserLevelData> _listUserLevelData = new List<UserLevelData>();
               
        public UserLevelTable()
        {

        }

        private int SortByLevel(UserLevelData x, UserLevelData y)
        {
            if (x.UserLevelNum > y.UserLevelNum)
            {
                return 1;
            }
            else if (x.UserLevelNum < y.UserLevelNum)
            {
                return -1;
            }

            return 0;
        }

        public void LoadJson(string strFileName)
        {                                    
            var getTableText = Singleton<ResourceManager>.instance.LoadResource<TextAsset>(strFileName, false, true);

            if (getTableText != null)
            {
                try
                {
                    // A level-0 row with 0 experience goes in first. After sorting, the JSON rows
                    // then follow it from position 1.
                    UserLevelData Data = new UserLevelData();
                    Data.UserLevelNum = 0;
                    Data.RequiredUserExpValue = 0;
                    _listUserLevelData.Add(Data);

                    JsonData load_data = JsonMapper.ToObject(getTableText.text);

                    for (int a = 0, nCount = load_data.Count; a < nCount; ++a)
                    {
                        UserLevelData getJsonData = JsonMapper.ToObject<UserLevelData>(load_data[a].ToJson());
                        _listUserLevelData.Add(getJsonData);
                    }
                }
                catch (System.Exception e)
                {
                    Debug.LogError("UserLevelTable Exception caught: " + e.Message);
                }
            }
            
            // Sorts ascending by UserLevelNum. If the resource was missing, the list is still
            // empty here.
            _listUserLevelData.Sort(SortByLevel);
        }

        /// <summary>
        /// Scans linearly for the first row whose level equals curLevel. It returns 0 when none
        /// matches, and also for level 0 through the placeholder.
        /// </summary>
        public int GetRequiredExp(int curLevel)
        {
            int nRequiredExp = 0;
            
            for (int a = 0, nCount = _listUserLevelData.Count; a < nCount; ++a)
            {
                if (_listUserLevelData[a].UserLevelNum == curLevel)
                {
                    nRequiredExp = _listUserLevelData[a].RequiredUserExpValue;
                    break;
                }
            }

            return nRequiredExp;
        }

        public UserLevelData Find(int nLevel)
        {
            UserLevelData thisData = null;

            // nLevel is a list position, so 0 and anything at or past Count give null. Position n
            // holds level n only when the table lists each level from 1 upward once.
            if (nLevel > 0 && nLevel < _listUserLevelData.Count && _listUserLevelData[nLevel] != null)
            {
                thisData = _listUserLevelData[nLevel];
            }

            return thisData;
        }
    }
}
