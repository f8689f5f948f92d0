/*
 * Keeps a registry of live units keyed by instance ID, plus a separate table of disabled units,
 * and answers lookups by team, unit index, tag or instance ID. Add and Remove keep the registry,
 * the team cache and two counters in step; the counters track enemies added and enemies removed,
 * both judged against the current player. Scans of the live registry skip dead units, and the
 * index and tag queries share one reused result list. Release destroys every unit in both tables
 * before clearing them. Static helpers decide whether two teams are enemies, allies or neutral
 * using the faction table.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace TELRATO
{
	// 유닛 관리.
	public class UnitManager : Singleton< UnitManager >
    {
		/// <summary>
		/// The key is the Unit component's GetInstanceID. The disabled table below uses the
		/// GameObject's instance ID instead, so keys from one table do not match the other.
		/// </summary>
		Dictionary<int, TELRATO.Unit> _unitPool = new Dictionary<int, TELRATO.Unit>();    
		
		Dictionary<int, TELRATO.Unit> _dicDisableUnit = new Dictionary<int, TELRATO.Unit>();

		/// <summary>
		/// Incremented in Add only when a player exists to judge against, so units added before
		/// that are not counted.
		/// </summary>
		public int _totalEnemyUnitCount { get; private set; }

		/// <summary>
		/// Incremented in Remove for every unit hostile to the current player, even one that is not
		/// in the pool.
		/// </summary>
		public int _destroyEnemyUnitCount { get; private set; }

		UnitCache _unitCache = new UnitCache();
		
		public Dictionary<int, TELRATO.Unit> allUnitDicionary { get { return _unitPool; } }

        // 제거.
        public void Clear()
        {
			_unitPool.Clear();
			_dicDisableUnit.Clear();

			_totalEnemyUnitCount = 0;
			_destroyEnemyUnitCount = 0;
			_unitCache.Clear();
        }

		/// <summary>
		/// Shared result buffer: each index or tag query clears and refills it, so a caller must
		/// copy the returned list before making the next query.
		/// </summary>
		List< Unit > _listTagUnit = new List<Unit>();

		// 추가.
		public void Add( TELRATO.Unit unit ) 
		{		
			if( _unitPool.Count == int.MaxValue ){ return; }

			// A duplicate instance ID is ignored, and in that case the cache and enemy count are
			// not touched either.
			if( !_unitPool.ContainsKey( unit.GetInstanceID() ) )
            {
                _unitPool.Add(unit.GetInstanceID(), unit);
			}
			else            
			{
				//2013-12-11 이 때 문에 잘못된 Unit가 DicUnit에 들어간다. 예약 스폰시 플레이어가 없을때가 문제
				//인스턴스ID 가 같다면? UnitManager.unitList에 Add를 해서
				//게임이 실행되고 GameManager.Start() 에서 Player를 찾는데 그 떄 부터 플레이어가 아닌 애들이 플레이어로 설정되버리는 것임..
				return;
			}

			_unitCache.Cache(unit);
				
			// If no player is set yet, asks GameManager to resolve one so this unit can be classed
			// as enemy or not.
			if( GameManager.Player == null && GameManager.IsExist() )
				GameManager.instance.GetCurUnit();           

			if( GameManager.Player != null )
			{
				if( GameManager.Player.IsEnemy( unit.teamEnum ) )
				{
					++ _totalEnemyUnitCount;
				}
			}
		}

		/// <summary>
		/// Team queries are answered by UnitCache rather than by scanning the pool.
		/// </summary>
		public List<TELRATO.Unit> GetUnitList(ETeam team)
		{
			return _unitCache.GetTeamList(team);
		}

		public List<TELRATO.Unit> GetEnemyList(ETeam team)
		{
			return _unitCache.GetEnemyList(team);
		}

		public List<TELRATO.Unit> GetAllyList(ETeam team)
		{
			return _unitCache.GetAllyList(team);
		}

		public List<TELRATO.Unit> GetNeutralList(ETeam team)
		{
			return _unitCache.GetNeutralList(team);
		}

		// 지우기.
		public void Remove( TELRATO.Unit unit )
		{
			// The removal is counted before the pool check. The unit leaves the cache in every
			// case, but its object goes back to ResourceManager only if it was in the pool.
			if( GameManager.instance != null && GameManager.instance.GetCurPlayer() != null )
			{
				if( GameManager.instance.GetCurPlayer().IsEnemy( unit.teamEnum ) )
				{
					++ _destroyEnemyUnitCount;
				}
			}

			_unitCache.Remove(unit);

			if( _unitPool.ContainsKey( unit.GetInstanceID() ) )
			{
				_unitPool.Remove( unit.GetInstanceID() );
				DestroyUnit( unit );
			}
		}

		public override void Release()
		{
			// Snapshots both tables' values into lists before destroying the units; Clear then
			// empties the tables, the counters and the cache.
			List<Unit> list = _unitPool.Values.ToList<Unit>();
			for( int i = list.Count -1; i >= 0; i -- )
			{
				if( list[i] != null )
				{
					DestroyUnit( list[i] );
				}
			}

			List<Unit> disList = _dicDisableUnit.Values.ToList<Unit>();
			for( int i = disList.Count -1; i >= 0; i -- )
			{
				if( disList[i] != null )
				{
					DestroyUnit( disList[i] );
				}
			}

			Clear();
			base.Release();
		}


		/// <summary>
		/// A null unit or one without a GameObject is skipped; Unity's overloaded null check also
		/// treats destroyed objects as null.
		/// </summary>
		void DestroyUnit( Unit unit )
		{
			if( null == unit ){
				return;
			}

			if( null != unit.gameObject )
			{
				// 리소스 매니저에 해당 유닛을 해제 요청한다. (리소스 매니저 풀에서 관리 대상이 아닌 유닛들은 내부적으로 Destroy(); 된다.)
				ResourceManager.ReturnObject( unit.gameObject );
			}
		}

		/// <summary>
		/// The key is the pool's instance ID, not a table unit index.
		/// </summary>
		public bool ContainsUnit(int unitIndex)
		{
			return _unitPool.ContainsKey(unitIndex);
		}

		/// <summary>
		/// Counts the living units in the pool whose table UnitIndex matches.
		/// </summary>
		public int GetUnitIndexCount(int iUnitIndex)
		{
			int iCount = 0;

			Dictionary<int, Unit>.Enumerator iter = _unitPool.GetEnumerator();
			Unit unit = null;
			while (iter.MoveNext())
			{
				unit = iter.Current.Value;
				if (unit.UnitIndex == iUnitIndex && !unit.death)
				{
					++iCount;
				}
			}

			return iCount;
		}

		public List<Unit> GetUnitIndex(int iUnitIndex)
		{
			_listTagUnit.Clear();

			Dictionary<int, Unit>.Enumerator iter = _unitPool.GetEnumerator();
			Unit unit = null;
			while (iter.MoveNext())
			{
				unit = iter.Current.Value;
				if (unit.UnitIndex == iUnitIndex && !unit.death)
				{
					_listTagUnit.Add(unit);
				}
			}

			return _listTagUnit;
		}

		/// <summary>
		/// Scans linearly on cachedInstanceID; dead units are never returned, and null means there
		/// is no living match.
		/// </summary>
		public Unit GetUnitInstanceID(int instanceID)
		{
			Dictionary<int, Unit>.Enumerator iter = _unitPool.GetEnumerator();
			Unit unit = null;
			while (iter.MoveNext())
			{
				unit = iter.Current.Value;
				if (unit.cachedInstanceID == instanceID && !unit.death)
				{
					return unit;
				}
			}
			return null;
		}

		/// <summary>
		/// Counts living pooled units whose tag list contains the exact string.
		/// </summary>
		public int GetUnitTagUnitCount(string strUnitTag)
		{
			_listTagUnit.Clear();

			int iCount = 0;

			Dictionary<int, Unit>.Enumerator iter = _unitPool.GetEnumerator();
			Unit unit = null;
			while (iter.MoveNext())
			{
				unit = iter.Current.Value;

				if (!unit.death)
				{
					if (EqualUnitTag(unit.UnitTag, strUnitTag))
					{
						++iCount;
					}
				}
			}

			return iCount;
		}

		/// <summary>
		/// Exact, case-sensitive match against any entry; an empty tag list returns false.
		/// </summary>
		private bool EqualUnitTag(List<string> unitTag, string strUnitTag)
		{
			for (int i = unitTag.Count, j = 0; j < i; ++j)
			{
				if (unitTag[j] == strUnitTag)
				{
					return true;
				}
			}

			return false;
		}

		public List<Unit> GetUnitTagUnitList(string strUnitTag)
		{
			_listTagUnit.Clear();

			Dictionary<int, Unit>.Enumerator iter = _unitPool.GetEnumerator();
			Unit unit = null;
			while (iter.MoveNext())
			{
				unit = iter.Current.Value;

				if (!unit.death)
				{
					if (EqualUnitTag(unit.UnitTag, strUnitTag))
					{
						_listTagUnit.Add(iter.Current.Value);
					}
				}
			}

			return _listTagUnit;
		}

		//텔레포트이펙트 없애느라..
		public void AddDisableUnit(TELRATO.Unit unit)
		{
			int instanceID = unit.gameObject.GetInstanceID();
			bool bContain = _dicDisableUnit.ContainsKey(instanceID);
			if (!bContain)
			{
				_dicDisableUnit.Add(instanceID, unit);
			}

		}

		//텔레포트이펙트 없애느라..
		public void ReleaseDisableUnit(TELRATO.Unit unit)
		{
			int instanceID = unit.gameObject.GetInstanceID();
			bool bContain = _dicDisableUnit.ContainsKey(instanceID);
			if (bContain)
			{
				_dicDisableUnit.Remove(instanceID);
			}
		}


		//텔레포트이펙트 없애느라..
		public void ReleaseDisableUnit(int unitInstanceID)
		{
			bool bContain = _dicDisableUnit.ContainsKey(unitInstanceID);
			if (bContain)
			{
				_dicDisableUnit.Remove(unitInstanceID);
			}
		}

		/// <summary>
		/// Unlike the tag queries, this count and GetDisableUnitIndex do not filter out dead units.
		/// </summary>
		public int GetDisableUnitIndexCount(int iUnitIndex)
		{
			int iCount = 0;

			Dictionary<int, Unit>.Enumerator iter = _dicDisableUnit.GetEnumerator();
			while (iter.MoveNext())
			{
				if (iter.Current.Value.UnitIndex == iUnitIndex)
				{
					++iCount;
				}
			}

			return iCount;
		}

		public List<Unit> GetDisableUnitIndex(int iUnitIndex)
		{
			_listTagUnit.Clear();

			Dictionary<int, Unit>.Enumerator iter = _dicDisableUnit.GetEnumerator();
			while (iter.MoveNext())
			{
				if (iter.Current.Value.UnitIndex == iUnitIndex)
				{
					_listTagUnit.Add(iter.Current.Value);
				}
			}

			return _listTagUnit;
		}

		public int GetDisableUnitTagCount(string strUnitTag)
		{
			int iCount = 0;

			Dictionary<int, Unit>.Enumerator iter = _dicDisableUnit.GetEnumerator();
			while (iter.MoveNext())
			{
				if (!iter.Current.Value.death)
				{
					if (EqualUnitTag(iter.Current.Value.UnitTag, strUnitTag))
					{
						++iCount;
					}
				}
			}

			return iCount;
		}


		public List<Unit> GetDisableUnitTag(string strUnitTag)
		{
			_listTagUnit.Clear();

			Dictionary<int, Unit>.Enumerator iter = _dicDisableUnit.GetEnumerator();
			while (iter.MoveNext())
			{
				if (!iter.Current.Value.death)
				{
					if (EqualUnitTag(iter.Current.Value.UnitTag, strUnitTag))
					{
						_listTagUnit.Add(iter.Current.Value);
					}
				}
			}

			return _listTagUnit;
		}

        /// <summary>
        /// A team is never its own enemy. Otherwise only ekTo's faction row is checked, so the
        /// argument order matters: the result is true only if ekFrom appears in ekTo's opposed
        /// list. A missing table or row logs an error and returns false.
        /// </summary>
        public static bool IsEnermy(ETeam ekTo, ETeam ekFrom)
        {
            //1. 같은 진영은 무조건 False;
            if (ekTo == ekFrom) return false;

            if (!TableManager.IsExist())
            {
                Debug.LogError("Error: IsEnermy() - !TableManager.IsExist()");
                return false;
            }

            FactionData toData = TableManager.instance.factionTable.GetData(ekTo);
            if (toData == null)
            {
                Debug.LogError("Error: IsEnermy() - toData == null");
                return false;
            }

            for (int i = 0; i < toData._OpposedTo.Count; i++)
            {
                if (toData._OpposedTo[i] == ekFrom)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A team is always allied with itself; otherwise ekFrom must appear in ekTo's friendly
        /// list. A missing table or row logs an error and returns false.
        /// </summary>
        public static bool IsAlly(ETeam ekTo, ETeam ekFrom)
        {
            //1. 같은 진영은 무조건 True;
            if (ekTo == ekFrom) return true;

            if (!TableManager.IsExist())
            {
                Debug.LogError("Error: IsAlly() - !TableManager.IsExist()");
                return false;
            }

            FactionData toData = TableManager.instance.factionTable.GetData(ekTo);
            if (toData == null)
            {
                Debug.LogError("Error: IsAlly() - toData == null");
                return false;
            }

            for (int i = 0; i < toData._FriendlyTo.Count; i++)
            {
                if (toData._FriendlyTo[i] == ekFrom)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// There is no same-team shortcut here: a team counts as neutral to itself only if its own
        /// neutral list names it.
        /// </summary>
        public static bool IsNeutral(ETeam ekTo, ETeam ekFrom)
        {
            if (!TableManager.IsExist())
            {
                Debug.LogError("Error: IsNeutral() - !TableManager.IsExist()");
                return false;
            }

            FactionData toData = TableManager.instance.factionTable.GetData(ekTo);
            if (toData == null)
            {
                Debug.LogError("Error: IsNeutral() - toData == null");
                return false;
            }

            for (int i = 0; i < toData._NeutralTo.Count; i++)
            {
                if (toData._NeutralTo[i] == ekFrom)
                {
                    return true;
                }
            }

            return false;
        }
    }   
}
