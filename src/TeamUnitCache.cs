/*
 * Keeps, for one viewing team, lists of units split by relation: same team, ally, enemy and
 * neutral, as decided by UnitManager. Cache and Remove run the same tests, so Remove takes a unit
 * from the lists it was added to, as long as its team has not changed in between.
 */
using System.Collections.Generic;

using UnityEngine;


namespace TELRATO
{
    public class TeamUnitCache
    {
        public ETeam _Team
        {
            get
            {
                return _team;
            }
            set
            {
                _team = value;
            }
        }

        /// <summary>
        /// There is no duplicate check, so caching a unit twice adds it twice. Besides the team
        /// list, a unit joins at most one of the ally, enemy and neutral lists, tested in that
        /// order.
        /// </summary>
        public void Cache(Unit unit)
        {
            if (this._team == unit.teamEnum)
            {
                this._teamList.Add(unit);
            }
            if (UnitManager.IsAlly(_team, unit.teamEnum))
            {
                this._allyList.Add(unit);
            }
            else if (UnitManager.IsEnermy(_team, unit.teamEnum))
            {
                this._enemyList.Add(unit);
            }
            else if (UnitManager.IsNeutral(_team, unit.teamEnum))
            {
                this._neutralList.Add(unit);
            }
        }

        /// <summary>
        /// List.Remove takes out only the first occurrence in each list, so a unit cached twice
        /// needs two calls.
        /// </summary>
        public void Remove(Unit unit)
        {
            if (this._team == unit.teamEnum)
            {
                this._teamList.Remove(unit);
            }
            if (UnitManager.IsAlly(_team, unit.teamEnum))
            {
                this._allyList.Remove(unit);
            }
            else if (UnitManager.IsEnermy(this._team, unit.teamEnum))
            {
                this._enemyList.Remove(unit);
            }
            else if (UnitManager.IsNeutral(this._team, unit.teamEnum))
            {
                this._neutralList.Remove(unit);
            }
        }

        public void Clear()
        {
            this._teamList.Clear();
            this._allyList.Clear();
            this._enemyList.Clear();
            this._neutralList.Clear();
        }

        /// <summary>
        /// Returns the live list: callers see later changes, and edits they make change the cache.
        /// </summary>
        public List<Unit> GetTeamList()
        {
            return this._teamList;
        }

        public List<Unit> GetAllyList()
        {
            return this._allyList;
        }

        public List<Unit> GetEnemyList()
        {
            return this._enemyList;
        }

        public List<Unit> GetNeutralList()
        {
            return this._neutralList;
        }

        private ETeam _team;

        private List<Unit> _teamList = new List<Unit>();

        private List<Unit> _allyList = new List<Unit>();

        private List<Unit> _enemyList = new List<Unit>();

        private List<Unit> _neutralList = new List<Unit>();
    }
}
