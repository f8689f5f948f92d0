/*
 * Works out how many dollars each stage type costs in ammo, and whether the player's dollars cover
 * it. The cost comes from the equipped non-default weapons of the selected unit, or of each PvP
 * ally. Calculate walks the stage table for the current difficulty and gets each cost from
 * TotalAmmoCostCampaign or TotalAmmoCostPVP. It stores one StageData per stage type in
 * _dicAmmoCost and sets the _IsImpossibleEnter flags. GetCost and IsEnterAble read that
 * dictionary, so they reflect only the last recalculation, which Calculate skips unless the unit,
 * the dollars or its absolute argument call for one.
 */
using System;
using System.Collections.Generic;
namespace TELRATO
{
	public class AmmoCostCalculator : Singleton<AmmoCostCalculator>
	{
		/// <summary>
		/// Cached result for one stage type: the dollar cost and whether the current dollars cover
		/// it.
		/// </summary>
		public class StageData
		{
			public int _Cost;

			public bool _IsEnter;
		}

		/// <summary>
		/// Set true when Normal, Special or PVP costs more dollars than the player holds; cleared
		/// at the start of each recalculation.
		/// </summary>
		public bool _IsImpossibleEnter { get; protected set; }

		public bool _IsImpossibleEnterCampaign { get; protected set; }

		public bool _IsImpossibleEnterSpecial { get; protected set; }

		public bool _IsImpossibleEnterPVP { get; protected set; }

		/// <summary>
		/// Guards Init, because Dictionary.Add throws on a key that already exists; later
		/// recalculations go through Reset instead.
		/// </summary>
		protected bool _isInit;

		/// <summary>
		/// Holds the four stage type keys once Init has run; a null value means that type has not
		/// been costed yet in the current pass.
		/// </summary>
		protected Dictionary<EStageType, AmmoCostCalculator.StageData> _dicAmmoCost = new Dictionary<EStageType, AmmoCostCalculator.StageData>();

		/// <summary>
		/// Last unit index and dollar amount Calculate ran with; starting at -1 makes the first
		/// call recalculate unless either source also returns -1.
		/// </summary>
		protected int _prevUnitIndex = -1;

		protected int _prevDollor = -1;

		/// <summary>
		/// Adds a price share for each equipped weapon not in the unit's default list; default
		/// weapons cost nothing. The cost is price * ammoCostValue / 10000. Example: price 5000,
		/// value 200 gives 100. Weapon data is read from the unit given by unitIndex.
		/// </summary>
		private int TotalAmmoCostForUnit(int unitIndex, int ammoCostValue)
		{
			int result = 0;
			PlayerUnitData data = Singleton<TableManager>.instance.playerUnitTable.GetData(unitIndex);
			if (data == null)
			{
				UnityEngine.Debug.LogError("플레이어 유닛 인덱스 오류.");
			}
			else
			{
				UnitElem unitElem = Singleton<InventoryManager>.instance.FindItemOfIndexAtFirst<UnitElem>(EItemType.Unit, unitIndex);
				if (unitElem == null)
				{
					UnityEngine.Debug.LogError("인벤토리매니저 유닛 오류.");
				}
				else
				{
					List<int> list = new List<int>();
					list = data.GetDeafultWeaponList();
					List<WeaponElem> equipWeaponList = Singleton<InventoryManager>.instance.GetEquipWeaponList(unitElem.ItemSN);
					int i = 0;
					// Weapons whose index is missing from the weapon table are skipped; a
					// non-default weapon is charged once for each equipped copy.
					int count = equipWeaponList.Count;
					while (i < count)
					{
						WeaponBaseData weaponBaseData = Singleton<TableManager>.instance.weaponbasetable.FindIndex(equipWeaponList[i].ItemIndex);
						if (weaponBaseData != null)
						{
							if (!list.Contains(weaponBaseData._iWeaponIndex))
							{
								// Convert.ToInt32 rounds the float product to the nearest integer,
								// with halves going to the even neighbour.
								result += Convert.ToInt32((float)weaponBaseData.GetPrice(EItemType.Dollar) * (float)ammoCostValue * 0.0001f);
							}
						}
						i++;
					}
				}
			}
			return result;
		}

		protected int TotalAmmoCostCampaign(int episode, int stage)
		{
			int num = 0;
			// Builds the lookup key for the mode table from episode and stage: episode 3, stage 2
			// gives 1000000 + 3000 + 2 = 1003002.
			num = 1000000;
			num += episode * 1000;
			num += stage;
			return this.TotalAmmoCostForUnit(Singleton<UserData>.instance.curSelectGunship, Singleton<TableManager>.instance.modeAmmoCostBaseTable.DataToAmmoCostValue(num));
		}

		protected int TotalAmmoCostPVP()
		{
			int num = 0;
			// Without a PvPStageManager the PVP cost is 0, so PVP counts as enterable.
			if (Singleton<PvPStageManager>.IsExist())
			{
				List<PvPPlayerData> pvPPlayerAllyList = Singleton<PvPStageManager>.instance.PlayerData.GetPvPPlayerAllyList();
				if (pvPPlayerAllyList.Count > 0)
				{
					int i = 0;
					int count = pvPPlayerAllyList.Count;
					while (i < count)
					{
						// Sums the per-unit cost over every ally, each with the same table value;
						// two allies costing 40 and 60 give 100.
						num += this.TotalAmmoCostForUnit(pvPPlayerAllyList[i]._unitElem.ItemIndex, Singleton<TableManager>.instance.modeAmmoCostBaseTable.DataToAmmoCostValue(2000000));
						i++;
					}
				}
			}
			return num;
		}

		public int GetCost(EStageType stageType)
		{
			int result = 0;
			// Returns 0 both for an unknown type and for a type not costed in the last pass.
			if (this._dicAmmoCost.ContainsKey(stageType) && this._dicAmmoCost[stageType] != null)
			{
				result = this._dicAmmoCost[stageType]._Cost;
			}
			return result;
		}

		public bool IsEnterAble(EStageType stageType)
		{
			bool result = true;
			// Defaults to true, so a type not costed in the last pass never blocks entry.
			if (this._dicAmmoCost.ContainsKey(stageType) && this._dicAmmoCost[stageType] != null)
			{
				result = this._dicAmmoCost[stageType]._IsEnter;
			}
			return result;
		}

		protected void Init()
		{
			this._isInit = true;
			this._IsImpossibleEnter = false;
			this._IsImpossibleEnterCampaign = false;
			this._IsImpossibleEnterSpecial = false;
			this._IsImpossibleEnterPVP = false;
			this._dicAmmoCost.Add(EStageType.Tutorial, null);
			this._dicAmmoCost.Add(EStageType.Normal, null);
			this._dicAmmoCost.Add(EStageType.Special, null);
			this._dicAmmoCost.Add(EStageType.PVP, null);
		}

		/// <summary>
		/// Keeps the keys and nulls the values, so the next pass costs every type afresh.
		/// </summary>
		protected void Reset()
		{
			this._IsImpossibleEnter = false;
			this._IsImpossibleEnterCampaign = false;
			this._IsImpossibleEnterSpecial = false;
			this._IsImpossibleEnterPVP = false;
			this._dicAmmoCost[EStageType.Tutorial] = null;
			this._dicAmmoCost[EStageType.Normal] = null;
			this._dicAmmoCost[EStageType.Special] = null;
			this._dicAmmoCost[EStageType.PVP] = null;
		}

		public void Calculate(bool absolute = false)
		{
			int dollar = Singleton<InventoryManager>.instance.GetDollar();
			int curSelectGunship = Singleton<UserData>.instance.curSelectGunship;
			// The absolute argument forces a recalculation even when neither the selected unit nor
			// the dollar amount changed since the last pass.
			if (this._prevUnitIndex != curSelectGunship || this._prevDollor != dollar || absolute)
			{
				if (this._isInit)
				{
					this.Reset();
				}
				else
				{
					this.Init();
				}
				List<StageBaseData> listStageBaseData = Singleton<TableManager>.instance.stagebaseTable.GetListStageBaseData(1);
				int difficulty = Singleton<CampaignManager>.instance.difficulty;
				int i = 0;
				int count = listStageBaseData.Count;
				while (i < count)
				{
					// The stage type is read per stage from StageTypeList at the campaign
					// difficulty index.
					EStageType eStageType = (EStageType)listStageBaseData[i].StageTypeList[difficulty];
					switch (eStageType)
					{
					case EStageType.Normal:
					case EStageType.Tutorial:
					case EStageType.Special:
					case EStageType.PVP:
						// Only the first qualifying stage of each type is costed; later stages of
						// that type are skipped because the entry is no longer null.
						if (this._dicAmmoCost[eStageType] == null)
						{
							StageBaseData stageBaseData = listStageBaseData[i];
							bool flag = false;
							switch (eStageType)
							{
							case EStageType.Tutorial:
							case EStageType.Special:
							case EStageType.PVP:
								flag = true;
								break;
							case EStageType.Normal:
								// A Normal stage qualifies only when its StageBaseIndex is 2, so
								// the Normal cost comes from such a stage alone.
								if (stageBaseData.StageBaseIndex == 2)
								{
									flag = true;
								}
								break;
							}
							if (flag)
							{
								int num = 0;
								bool flag2 = true;
								switch (eStageType)
								{
								case EStageType.Normal:
								case EStageType.Tutorial:
								case EStageType.Special:
									num = this.TotalAmmoCostCampaign(stageBaseData.EpisodeIndex, stageBaseData.StageBaseIndex);
									break;
								case EStageType.PVP:
									num = this.TotalAmmoCostPVP();
									break;
								}
								if (dollar < num)
								{
									// Tutorial has no case here, so a tutorial stays enterable
									// even when its cost exceeds the dollars held.
									switch (eStageType)
									{
									case EStageType.Normal:
										this._IsImpossibleEnter = true;
										this._IsImpossibleEnterCampaign = true;
										flag2 = false;
										break;
									case EStageType.PVP:
										this._IsImpossibleEnter = true;
										this._IsImpossibleEnterPVP = true;
										flag2 = false;
										break;
									case EStageType.Special:
										this._IsImpossibleEnter = true;
										this._IsImpossibleEnterSpecial = true;
										flag2 = false;
										break;
									}
								}
								// The entry is stored even when entry is refused, so GetCost still
								// reports the cost.
								this._dicAmmoCost[eStageType] = new AmmoCostCalculator.StageData
								{
									_Cost = num,
									_IsEnter = flag2
								};
							}
						}
						break;
					}
					i++;
				}
				this._prevUnitIndex = curSelectGunship;
				this._prevDollor = dollar;
				// The user info UI is refreshed only after a real recalculation, and only when
				// ContentsManager exists.
				if (TSingleton<ContentsManager>.IsExist())
				{
					TSingleton<ContentsManager>.instance._userInfoUI.UpdateProperty();
				}
			}
		}
	}
}
