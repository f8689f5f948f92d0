/*
 * Groups units into one TeamUnitCache per team listed in the faction table, and passes every
 * cached or removed unit to each of them so each team sorts it from its own side. The per-team
 * caches are built on the first Cache call. Clear drops them, so the next Cache rebuilds them from
 * the table.
 */
using System.Collections.Generic;

using UnityEngine;


namespace TELRATO
{
    public class UnitCache
    {
        public void Cache(Unit unit)
        {
            // Until the first Cache call, every getter finds no team and returns the shared
            // fallback list.
            this.Initialize();
            for (int i = 0, count = this._teamUnitCache.Count; i < count; i++)
            {
                this._teamUnitCache[i].Cache(unit);
            }
        }

        /// <summary>
        /// Caches are keyed by team, so a team listed in several faction rows gets only one cache.
        /// The flag is set only when at least one cache exists, so with an empty table the setup is
        /// retried on every Cache.
        /// </summary>
        private void Initialize()
        {
            if (this._init)
            {
                return;
            }
            List<FactionData> allTable = Singleton<TableManager>.instance.factionTable.GetAllTable();
            for (int i = 0, count = allTable.Count; i < count; i++)
            {
                TeamUnitCache teamChach = this.GetTeamChach(allTable[i]._Team);
                if (teamChach == null)
                {
                    teamChach = new TeamUnitCache();
                    teamChach._Team = allTable[i]._Team;
                    this._teamUnitCache.Add(teamChach);
                }
            }
            if (this._teamUnitCache.Count > 0)
            {
                this._init = true;
            }
        }

        /// <summary>
        /// Does not initialize; before the first Cache there are no caches to visit.
        /// </summary>
        public void Remove(Unit unit)
        {
            for (int i = 0, count = this._teamUnitCache.Count; i < count; i++)
            {
                this._teamUnitCache[i].Remove(unit);
            }
        }

        public void Clear()
        {
            this._init = false;
            for (int i = 0, count = this._teamUnitCache.Count; i < count; i++)
            {
                this._teamUnitCache[i].Clear();
            }
            this._teamUnitCache.Clear();
        }

        /// <summary>
        /// Linear search; returns null when the team has no cache.
        /// </summary>
        public TeamUnitCache GetTeamChach(ETeam team)
        {
            for (int i = 0, count = this._teamUnitCache.Count; i < count; i++)
            {
                if (this._teamUnitCache[i]._Team == team)
                {
                    return this._teamUnitCache[i];
                }
            }
            return null;
        }

        public List<Unit> GetTeamList(ETeam team)
        {
            TeamUnitCache teamChach = this.GetTeamChach(team);
            if (teamChach == null)
            {
                // All four getters return this same instance for every missing team. Nothing here
                // adds to it, so it stays empty unless a caller fills it.
                return this._tempRetunList;
            }
            return teamChach.GetTeamList();
        }

        public List<Unit> GetAllyList(ETeam team)
        {
            TeamUnitCache teamChach = this.GetTeamChach(team);
            if (teamChach == null)
            {
                return this._tempRetunList;
            }
            return teamChach.GetAllyList();
        }

        public List<Unit> GetEnemyList(ETeam team)
        {
            TeamUnitCache teamChach = this.GetTeamChach(team);
            if (teamChach == null)
            {
                return this._tempRetunList;
            }
            return teamChach.GetEnemyList();
        }

        public List<Unit> GetNeutralList(ETeam team)
        {
            TeamUnitCache teamChach = this.GetTeamChach(team);
            if (teamChach == null)
            {
                return this._tempRetunList;
            }
            return teamChach.GetNeutralList();
        }

        private bool _init;

        private List<TeamUnitCache> _teamUnitCache = new List<TeamUnitCache>();

        private List<Unit> _tempRetunList = new List<Unit>();
    }
}
