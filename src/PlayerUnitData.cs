/*
 * Holds one player unit row from the unit table and derives upgraded stats and linked table rows
 * from it. TotalHP and TotalArmorPower add a bonus read through two lookups: the owned unit in
 * Singleton<UserData>, then its upgrade row in TableManager's unitUpgradeTable. Both must be
 * loaded before the totals mean anything. The Get...DataList methods turn the index lists filled
 * in by PlayerUnitTable into table rows.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LitJson;

 

namespace TELRATO
{
	public class PlayerUnitData
	{
		public PlayerUnitData()
		{
		}

		public int PlayerUnitIndex;
		public int ModelNum;
		public int UnitName;
		public int UnitType;
		public int UnitClass;
		public int UnitTierRank;
        
		private int _hp;
		public int TotalHP
		{
			get
			{
				// The upgrade value is in ten-thousandths of the base. With _hp 1000 and
				// HP_addValue 500, 1000 * 500 * 0.0001 = 50, so TotalHP is 1050; the int cast
				// drops any fraction. A unit the player doesn't own gets a bonus of 0 and keeps
				// its base HP.
				return _hp + (int)((float)_hp * GetUpgradeHp() * 0.0001f);
			}
		}

		public int HP 
		{
			get { return _hp; }
			set { _hp = value; }
		}

		private int _armorPower;
		public int TotalArmorPower
		{
			get
			{
				// Same formula as TotalHP, using ArmorPower_addValue: a base of 200 with 250 gives
				// 200 + 5 = 205.
				return _armorPower + (int)((float)_armorPower * GetUpgradeArmorPower() * 0.0001f);
			}
		}

		public int ArmorPower
		{
			get { return _armorPower; }
			set { _armorPower = value; }
		}

		public int VehicleMoveIndex;
		public List<int> WeaponBaseGroupIndexs;
		public List<int> RadarIndexs;
		public List<int> EngineIndexs;
		public List<int> PlayerUnitLevelGroupIndexs;
		public string CockPitIndex;
		public string MobileResourcePath;
		public string CockpitResourcePath;
		public int Icon;
		public int UnitInfo;
		public string RotorSound;
		public int ShieldGroupIndex;
		public int SkinGroupIndex;
		public float GunUpMaxDegree;
		public float GunDownMaxDegree;
		public float GunHorizontalMaxDegree;
		public int ModuleSlotCount;
		public List<int> ModuleSlotPriceKinds;
		public List<int> ModuleSlotPriceValues;

		public int PlayerUnitSkillGroupIndex;


		/// <summary>
		/// Looks up the owned unit and its upgrade row on every call with no caching, and returns 0
		/// when either is missing.
		/// </summary>
		public int GetUpgradeHp()
		{
			UnitElem unitElem = Singleton<UserData>.instance.Unit.Find(this.PlayerUnitIndex);
			if (unitElem == null) return 0;
			PlayerUnitUpgradeData upgradeData = Singleton<TableManager>.instance.unitUpgradeTable.Find(unitElem.UpgradeIndex);
			if (upgradeData == null) return 0;
			return upgradeData.HP_addValue;
		}

		/// <summary>
		/// Caches the upgrade row of the owned unit's UpgradeIndex and looks again when that index
		/// changes; if no row is found, nothing is cached and the next call looks again.
		/// </summary>
		private PlayerUnitUpgradeData _upgrade;
		public int GetUpgradeArmorPower()
		{
			UnitElem unitElem = Singleton<UserData>.instance.Unit.Find(this.PlayerUnitIndex);
			if (unitElem == null) return 0;
			if (_upgrade == null || _upgrade.PlayerUnitUpgradeIndex != unitElem.UpgradeIndex)
			{
				_upgrade = Singleton<TableManager>.instance.unitUpgradeTable.Find(unitElem.UpgradeIndex);
				if (_upgrade == null) return 0;
			}
			return _upgrade.ArmorPower_addValue;
		}

		public List<EngineData> GetEngineDataList()
		{
			List<EngineData> list = new List<EngineData>();
			// EngineIndexs must be set before this runs. Indexes with no engine row are dropped,
			// so the result can be shorter than the index list; the radar and weapon group methods
			// below work the same way.
			for (int i = 0, iMax = EngineIndexs.Count; i < iMax; ++i)
			{
				EngineData data = Singleton<TableManager>.instance.enginetable.Find(EngineIndexs[i]);
				if (data != null) list.Add(data);
			}
			return list;
		}

		public List<RadarData> GetRadarDataList()
		{
			List<RadarData> list = new List<RadarData>();
			for (int i = 0, iMax = RadarIndexs.Count; i < iMax; ++i)
			{
				RadarData data = Singleton<TableManager>.instance.radartable.Find(RadarIndexs[i]);
				if (data != null) list.Add(data);
			}
			return list;
		}

		public List<WeaponBaseGroupData> GetWeaponBaseGroupDataList()
		{
			List<WeaponBaseGroupData> list = new List<WeaponBaseGroupData>();
			for (int i = 0, iMax = WeaponBaseGroupIndexs.Count; i < iMax; ++i)
			{
				WeaponBaseGroupData data = Singleton<TableManager>.instance.weaponBaseGroupTable.Find(WeaponBaseGroupIndexs[i]);
				if (data != null) list.Add(data);
			}
			return list;
		}

		public List<int> GetDeafultWeaponList()
		{
			List<int> list = new List<int>();

			List<WeaponBaseGroupData> _list = GetWeaponBaseGroupDataList();
			for (int i = 0, iMax = _list.Count; i < iMax; ++i)
			{
				// Only the first weapon of each group counts. The Contains check keeps each weapon
				// index once even when several groups share it.
				int weaponIndex = _list[i].WeaponIndexs[0];
				if (!list.Contains(weaponIndex)) list.Add(weaponIndex);
			}

			return list;
		}
	}
}
