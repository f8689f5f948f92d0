using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace TELRATO
{
    /// <summary>
    /// One weapon slot group of a unit: the weapons it may hold, the ones granted with the unit,
    /// and the model sockets (SocketTypes[i] 1 = mirrored model) they are attached to.
    /// </summary>
    public class WeaponBaseGroupData
    {
        public int WeaponBaseGroupIndex { get; set; }
        public List<int> WeaponIndexs { get; set; }
        public List<int> DefaultWeaponIndexs { get; set; }
        public List<string> SocketNames { get; set; }
        public List<int> SocketTypes { get; set; }

        public WeaponBaseGroupData()
        {
            WeaponIndexs = new List<int>();
            DefaultWeaponIndexs = new List<int>();
            SocketNames = new List<string>();
            SocketTypes = new List<int>();
        }

        /// <summary>
        /// Weapons of the group in order; indexes missing from the weapon table are left out.
        /// </summary>
        public List<WeaponBaseData> GetWeaponBaseDataList()
        {
            List<WeaponBaseData> list = new List<WeaponBaseData>();
            for (int i = 0, iMax = WeaponIndexs.Count; i < iMax; ++i)
            {
                WeaponBaseData data = Singleton<TableManager>.instance.weaponbasetable.FindIndex(WeaponIndexs[i]);
                if (data != null) list.Add(data);
            }
            return list;
        }
    }

    /// <summary>
    /// Weapon groups keyed by WeaponBaseGroupIndex, loaded from table_WeaponBaseGroup.
    /// </summary>
    public class WeaponBaseGroupTable
    {
        /// <summary>
        /// Shape of one raw row; list columns are ';'-separated strings.
        /// </summary>
        class WeaponBaseGroupJson
        {
            public WeaponBaseGroupJson() { }
            public int WeaponBaseGroupIndex { get; set; }
            public string WeaponIndex { get; set; }
            public string DefaultWeaponIndex { get; set; }
            public string SocketName { get; set; }
            public string SocketType { get; set; }
        }

        private Dictionary<int, WeaponBaseGroupData> _dicWeaponBaseGroup = new Dictionary<int, WeaponBaseGroupData>();

        public WeaponBaseGroupTable()
        {
        }

        /// <summary>
        /// A bad row or a repeated index ends the load at that row; the rows before it stay.
        /// </summary>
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
                    WeaponBaseGroupJson json = JsonMapper.ToObject<WeaponBaseGroupJson>(jsonDatas[i].ToJson());
                    WeaponBaseGroupData data = new WeaponBaseGroupData();
                    data.WeaponBaseGroupIndex = json.WeaponBaseGroupIndex;
                    data.WeaponIndexs = TableManager.ConvertStringToIntList(json.WeaponIndex);
                    data.DefaultWeaponIndexs = TableManager.ConvertStringToIntList(json.DefaultWeaponIndex);
                    if (!string.IsNullOrEmpty(json.SocketName))
                    {
                        data.SocketNames = TableManager.ConvertStringToStringList(json.SocketName);
                    }
                    data.SocketTypes = TableManager.ConvertStringToIntList(json.SocketType);
                    _dicWeaponBaseGroup.Add(data.WeaponBaseGroupIndex, data);
                }
            }
            catch (Exception e)
            {
                Debug.LogError("WeaponBaseGroupTable Exception caught: " + e.Message);
            }
        }

        /// <summary>
        /// Returns null for an unknown index.
        /// </summary>
        public WeaponBaseGroupData Find(int index)
        {
            WeaponBaseGroupData data = null;
            _dicWeaponBaseGroup.TryGetValue(index, out data);
            return data;
        }

        /// <summary>
        /// The first group that lists the weapon; 0 when none does.
        /// </summary>
        public int GetWeaponBaseGroupIndex(int weaponIndex)
        {
            foreach (KeyValuePair<int, WeaponBaseGroupData> pair in _dicWeaponBaseGroup)
            {
                if (pair.Value.WeaponIndexs.Contains(weaponIndex))
                {
                    return pair.Key;
                }
            }
            return 0;
        }

        /// <summary>
        /// Every group's default weapons, each once.
        /// </summary>
        public List<int> GetAllDefaultWeaponIndexs()
        {
            List<int> list = new List<int>();
            foreach (KeyValuePair<int, WeaponBaseGroupData> pair in _dicWeaponBaseGroup)
            {
                for (int i = 0, iMax = pair.Value.DefaultWeaponIndexs.Count; i < iMax; ++i)
                {
                    if (!list.Contains(pair.Value.DefaultWeaponIndexs[i]))
                    {
                        list.Add(pair.Value.DefaultWeaponIndexs[i]);
                    }
                }
            }
            return list;
        }
    }
}
