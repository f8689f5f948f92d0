/*
 * Builds the player unit table from the table_PlayerUnit asset. Each JSON row is read as
 * PlayerUnitJson, copied into a new PlayerUnitData with its string fields split into int lists,
 * and stored by PlayerUnitIndex. GetData and AllPlayerUnitTable give other code the rows, and
 * FindUnitIndexByWeaponBaseGroupIndex goes from a weapon group back to its unit. CreateTable must
 * run first; before that, or when the asset is missing, lookups find nothing.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
 
using LitJson;
using System.Linq;

 
namespace TELRATO
{
	public class PlayerUnitTable
	{
 
        private Dictionary<int, PlayerUnitData> _dicPlayerUnitTable = new Dictionary<int, PlayerUnitData>();
        /// <summary>
        /// Returns the live dictionary, so any change a caller makes changes the table itself.
        /// </summary>
        public Dictionary<int, PlayerUnitData> AllPlayerUnitTable
        {
            get { return _dicPlayerUnitTable;}
        }

		public PlayerUnitTable()
		{
		}

		public void CreateTable()
		{
			TextAsset asset = Singleton<ResourceManager>.instance.LoadResource<TextAsset>("table_PlayerUnit", false, true);
			if (asset != null)
			{
				try
				{
					JsonData list = JsonMapper.ToObject(asset.text);
					for (int i = 0; i < list.Count; i++)
					{
						// Each row is serialised back to JSON text so that LitJson can map it onto
						// the typed PlayerUnitJson.
						PlayerUnitJson tableData = JsonMapper.ToObject<PlayerUnitJson>(list[i].ToJson());
						PlayerUnitData data = new PlayerUnitData();
						data.PlayerUnitIndex = tableData.PlayerUnitIndex;
						data.ModelNum = tableData.ModelNum;
						data.UnitName = tableData.UnitName;
						data.UnitType = tableData.UnitType;
						data.UnitClass = tableData.UnitClass;
						data.UnitTierRank = tableData.UnitTierRank;
						// HP and ArmorPower set only the base values; PlayerUnitData adds the
						// upgrade bonus when TotalHP or TotalArmorPower is read.
						data.HP = tableData.HP;
						data.ArmorPower = tableData.ArmorPower;
						data.VehicleMoveIndex = tableData.VehicleMoveIndex;
						data.WeaponBaseGroupIndexs = TableManager.ConvertStringToIntList(tableData.WeaponBaseGroupIndex);
						data.RadarIndexs = TableManager.ConvertStringToIntList(tableData.RadarGroupIndex);
						data.EngineIndexs = TableManager.ConvertStringToIntList(tableData.EngineGroupIndex);
						data.PlayerUnitLevelGroupIndexs = TableManager.ConvertStringToIntList(tableData.PlayerUnitLevelGroupIndex);
						data.CockPitIndex = tableData.CockPitIndex;
						data.MobileResourcePath = tableData.MobileResourcePath;
						data.CockpitResourcePath = tableData.CockpitResourcePath;
						data.Icon = tableData.Icon;
						data.UnitInfo = tableData.UnitInfo;
						data.RotorSound = tableData.RotorSound;
						data.ShieldGroupIndex = tableData.ShieldGroupIndex;
						data.SkinGroupIndex = tableData.SkinGroupIndex;
						data.GunUpMaxDegree = tableData.GunUpMaxDegree;
						data.GunDownMaxDegree = tableData.GunDownMaxDegree;
						data.GunHorizontalMaxDegree = tableData.GunHorizontalMaxDegree;
						data.ModuleSlotCount = tableData.ModuleSlotCount;
						data.ModuleSlotPriceKinds = TableManager.ConvertStringToIntList(tableData.ModuleSlotPriceKind);
						data.ModuleSlotPriceValues = TableManager.ConvertStringToIntList(tableData.ModuleSlotPriceValue);
						data.PlayerUnitSkillGroupIndex = tableData.PlayerUnitSkillGroupIndex;
						// A repeated PlayerUnitIndex makes Add throw, which ends the loop; the
						// error is logged and earlier rows stay.
						_dicPlayerUnitTable.Add(data.PlayerUnitIndex, data);
					}
                    _dicPlayerUnitTable.OrderBy(e => e.Value.UnitTierRank);
				}
				catch (Exception ex)
				{
					Debug.LogError("PlayerUnitTable Exception caught: " + ex.Message);
				}
			}
		}

		/// <summary>
		/// Returns null for an unknown index.
		/// </summary>
		public PlayerUnitData GetData(int index)
		{
			PlayerUnitData outData = null;
			if (_dicPlayerUnitTable.ContainsKey(index))
			{
				outData = _dicPlayerUnitTable[index];
			}

			return outData;
		}
        
        /// <summary>
        /// Scans units in dictionary enumeration order and returns the first whose
        /// WeaponBaseGroupIndexs contains the group; 0 means no unit has it.
        /// </summary>
        public int FindUnitIndexByWeaponBaseGroupIndex(int weaponGroupIndex)
        {
            Dictionary<int, PlayerUnitData>.Enumerator iter = _dicPlayerUnitTable.GetEnumerator();
            while(iter.MoveNext())
            {
                for(int i=0; i<iter.Current.Value.WeaponBaseGroupIndexs.Count; ++i)
                {
                    if(iter.Current.Value.WeaponBaseGroupIndexs[i] == weaponGroupIndex)
                    {
                        return iter.Current.Value.PlayerUnitIndex;
                    }
                }
            }
            return 0;
        }

	}
}
