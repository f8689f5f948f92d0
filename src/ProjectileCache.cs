/*
 * Indexes live projectiles per faction, with one TeamProjectileCache per team in the faction
 * table. Each team cache keeps its own team's projectiles and sorts others into ally, enemy or
 * neutral lists from that faction's relations. Cache adds a projectile to every team cache,
 * building them lazily on first use; Remove takes it out of each and notifies the radar detector.
 * Clear drops the team caches and the lazy flag. The getters return a cache's live lists, or one
 * shared empty list for unknown teams.
 */
using System.Collections.Generic;

namespace TELRATO {
	public class ProjectileCache {
		private bool _initialized = false;

		private List<TeamProjectileCache> _cache = new List<TeamProjectileCache>();
		private TeamProjectileCache teamUnitCache;
		
		/// <summary>
		/// Returned for unknown teams and shared across all calls, so callers must not add to it.
		/// </summary>
		private List<Projectile> _tempRetun = new List<Projectile>();

		public ProjectileCache() {
		}

		public void Cache(Projectile unit) {
			Initialize();
			int count = _cache.Count;
			for (int i = 0; i < count; i++) {
				_cache[i].Cache(unit);
			}
		}
		
		private void Initialize() {
			if (_initialized) {
				return;
			}
			_initialized = true;

			List<FactionData> data = Singleton<TableManager>.instance.factionTable.GetAllTable();
			int count = data.Count;
			for (int i = 0; i < count; ++i) {
				// A team listed twice in the table still gets a single cache.
				teamUnitCache = GetTeamChach(data[i]._Team);
				if (teamUnitCache == null) {
					teamUnitCache = new TeamProjectileCache();
					teamUnitCache._Team = data[i]._Team;
					if (Singleton<TableManager>.IsExist() == true) {
						teamUnitCache._factionData = Singleton<TableManager>.instance.factionTable.GetData(teamUnitCache._Team);
					}
					_cache.Add(teamUnitCache);
				}
				// Used only as scratch during the build, so it is cleared after each entry.
				teamUnitCache = null;
			}
		}

		public void Remove(Projectile projectile) {
			if (projectile == null) {
				return;
			}

			int count = _cache.Count;
			TeamProjectileCache cache = null;
			for (int i = 0; i < count; ++i) {
				cache = _cache[i];
				if (cache != null) {
					cache.Remove(projectile);
				}
				else {
				}
			}
			{
				RadarMgr radarMgr = GameManager.instance.GetCurRadarMgr();
				// Exit is signalled on every Remove for any weapon type and relation, unlike
				// entry, which is limited to enemy air missiles.
				if (radarMgr != null && radarMgr._Detector != null && radarMgr._Detector._OnExitProjectile != null) {
					radarMgr._Detector._OnExitProjectile?.Invoke(projectile);
				}
			}
		}

		public void Clear() {
			int count = _cache.Count;
			for (int i = 0; i < count; ++i) {
				_cache[i].Clear();
			}
			// After Clear the _initialized flag is reset, so the team caches are rebuilt on the
			// next Cache call.
			_cache.Clear();
			_initialized = false;
		}

		public TeamProjectileCache GetTeamChach(ETeam team) {
			int count = _cache.Count;
			for (int i = 0; i < count; i++) {
				if (_cache[i]._Team == team) {
					return _cache[i];
				}
			}
			return null;
		}

		public List<Projectile> GetTeamList(ETeam team) {
			TeamProjectileCache cache = GetTeamChach(team);
			if (cache == null) {
				return _tempRetun;
			}
			return cache.GetTeamList();
		}

		public List<Projectile> GetAllyList(ETeam team) {
			TeamProjectileCache cache = GetTeamChach(team);
			if (cache == null) {
				return _tempRetun;
			}
			return cache.GetAllyList();
		}

		public List<Projectile> GetEnemyList(ETeam team) {
			TeamProjectileCache cache = GetTeamChach(team);
			if (cache == null) {
				return _tempRetun;
			}
			return cache.GetEnemyList();
		}

		public List<Projectile> GetNeutralList(ETeam team) {
			TeamProjectileCache cache = GetTeamChach(team);
			if (cache == null) {
				return _tempRetun;
			}
			return cache.GetNeutralList();
		}
	}
	public class TeamProjectileCache {
		private ETeam _team;
		public ETeam _Team { get { return _team; } set { _team = value; } }
		public FactionData _factionData = null;
		
		private List<Projectile> _teamList = new List<Projectile>();
		private List<Projectile> _allyList = new List<Projectile>();
		private List<Projectile> _enemyList = new List<Projectile>();
		private List<Projectile> _neutralList = new List<Projectile>();

		public TeamProjectileCache() { }

		public void Cache(Projectile projectile) {
			// Own-team membership is separate from the relation lists, so a projectile can be in
			// both the team list and one relation list.
			if (_team == projectile._team) {
				_teamList.Add(projectile);
			}

			// Relations are tested in ally, enemy, neutral order, and only the first match files
			// the projectile.
			if (this.IsAlly(projectile._team)) {
				_allyList.Add(projectile);
			}
			else if (this.IsEnermy(projectile._team)) {
				_enemyList.Add(projectile);
				// Only air-to-ground and air-to-air missiles are reported to the radar on entry,
				// and only when the radar manager and detector exist.
				if (projectile.GetWeaponType() == EWeaponType.MissileAirToGround || projectile.GetWeaponType() == EWeaponType.MissileAirToAir) {
					RadarMgr radarMgr = GameManager.instance.GetCurRadarMgr();
					if (radarMgr != null && radarMgr._Detector != null) {
						radarMgr._Detector._OnEnterProjectile?.Invoke(projectile);
					}
				}
			}
			else if (this.IsNeutral(projectile._team)) {
				_neutralList.Add(projectile);
			}
		}

		private bool IsAlly(ETeam _team) {
			// _factionData must be set; it stays null if TableManager did not exist when this
			// cache was built.
			int count = _factionData._FriendlyTo.Count;
			for (int i = 0; i < count; ++i) {
				if (_factionData._FriendlyTo[i] == _team) {
					return true;
				}
			}
			return false;
		}

		private bool IsEnermy(ETeam _team) {
			int count = _factionData._OpposedTo.Count;
			for (int i = 0; i < count; ++i) {
				if (_factionData._OpposedTo[i] == _team) {
					return true;
				}
			}
			return false;
		}

		private bool IsNeutral(ETeam _team) {
			int count = _factionData._NeutralTo.Count;
			for (int i = 0; i < count; ++i) {
				if (_factionData._NeutralTo[i] == _team) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Mirrors Cache's classification, so _team must not change between caching and removal;
		/// List.Remove of an absent item does nothing, so removing twice is harmless.
		/// </summary>
		public void Remove(Projectile projectile) {
			ETeam team = projectile._team;
			if (_team == team) {
				_teamList.Remove(projectile);
			}

			if (this.IsAlly(team)) {
				_allyList.Remove(projectile);
			}
			else if (this.IsEnermy(team)) {
				_enemyList.Remove(projectile);
			}
			else if (this.IsNeutral(team)) {
				_neutralList.Remove(projectile);
			}
		}

		public void Clear() {
			_teamList.Clear();
			_allyList.Clear();
			_enemyList.Clear();
			_neutralList.Clear();
		}

		/// <summary>
		/// Returns the live list, not a copy.
		/// </summary>
		public List<Projectile> GetTeamList() {
			return _teamList;
		}

		public List<Projectile> GetAllyList() {
			return _allyList;
		}

		public List<Projectile> GetEnemyList() {
			return _enemyList;
		}

		public List<Projectile> GetNeutralList() {
			return _neutralList;
		}
	}
}
