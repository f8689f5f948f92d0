/*
 * Spawns units around the agent over repeated periods. OnExecute loads the spawn properties, stops
 * when UnitSpawnLimit periods have already run, and caches spawn-point offsets from children whose
 * names contain "SpawnPoint_". Each period waits UnitSpawnPeriod in SpawnBegin, then in
 * Simultaneous makes UnitSpawnSimultaneousCount attempts spaced SimultaneousSpawnPeriod apart,
 * each creating a unit only while allies carrying the spawn tag number fewer than
 * UnitSpawnConditionCount. SpawnEnd counts the finished period and either ends the action or
 * starts the next wait. The counters and point list live on the task instance and are not reset in
 * OnExecute, so they carry over between executions.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using TELRATO.AI;

namespace TELRATO.FSM
{
    public class UnitSpawnAction : ActionTask<AIAgent>
    {
        //enum
        private enum ESpawnState
        {
            /// <summary>
            /// None is idle until OnExecute moves the action to SpawnBegin.
            /// </summary>
            None,
            SpawnBegin,
            Simultaneous,
            SpawnEnd,
        }
        //=====================================

        StopWatchTimer _timerSpawn = new StopWatchTimer();

        PerformSpawnProp _performAction = null;

        int _spawnCount = 0;                        // all units spawn count.
        /// <summary>
        /// Spawn attempts made in the current period; reset to zero when the SpawnBegin wait
        /// expires.
        /// </summary>
        int _SimultaneousCount = 0;
        int _spawnPeriodCount = 0;                  // period spawn count.

        /// <summary>
        /// Offsets added to the agent's position, filled once and never cleared, so later
        /// executions reuse the first set.
        /// </summary>
        List<Vector3> _listSpawnPoint = new List<Vector3>();
        /// <summary>
        /// Time accumulated toward the next spawn attempt within a period.
        /// </summary>
        float _fElapsedTimeSimultaneous = 0.0f;

        ESpawnState _eSpawnState = ESpawnState.None;
        //============================================
        public UnitSpawnAction() : base()
        { }

        protected override void OnExecute()
        {
            base.OnExecute();
            _performAction = agent.PerformSpawnProperties;
            // _spawnPeriodCount persists across executions, so once the limit is reached every
            // later start ends immediately.
            if (_spawnPeriodCount >= _performAction.UnitSpawnLimit)
            {
                EndAction();
                return;
            }
            _eSpawnState = ESpawnState.SpawnBegin;
            // Starts the first period's wait; later periods restart the timer from UpdateSpawnEnd.
            _timerSpawn.Start(_performAction.UnitSpawnPeriod);

            BuildToSpawnPoint(_performAction.SpawnPoint);
        }

        //build to spawn point.
        void BuildToSpawnPoint(GameObject groupObject)
        {
            // Built only once; an existing list is kept even if SpawnPoint points at a different
            // object later.
            if(_listSpawnPoint.Count > 0)
            {
                return;
            }

            // GetComponentsInChildren includes the group's own transform; any transform whose name
            // contains "SpawnPoint_" adds its localPosition. Example: children SpawnPoint_0 at
            // (2,0,0) and SpawnPoint_1 at (-2,0,0) give two offsets.
            Transform[] group = groupObject.GetComponentsInChildren<Transform>();
            if (group != null && group.Length > 0)
            {
                for (int i = 0; i < group.Length; i++)
                {
                    string spawnPoint = "SpawnPoint_";
                    if (group[i].name.IndexOf(spawnPoint) != -1)
                    {
                        _listSpawnPoint.Add(group[i].localPosition);
                    }
                }
            }
        }

        /// <summary>
        /// Counts allies of the owner's team that carry this action's UnitTag; units made here
        /// count too, because CreateUnit stamps the same tag.
        /// </summary>
        int SpawnUnitCount()
        {
            int nCount = 0;

            List<Unit> listUnit = UnitManager.instance.GetAllyList(agent.Owner.teamEnum);

            int nMaxCount = listUnit.Count;
            for(int i = 0; i < nMaxCount; i++)
            {
                if(listUnit[i].UnitTag == _performAction.UnitTag)
                {
                    nCount++;
                }
            }
            return nCount;
        }

        void UpdateUnitSpawnBegin()
        {
            // With no spawn points the state never leaves SpawnBegin, which also keeps CreateUnit
            // from taking a modulo by a zero count.
            if(_listSpawnPoint.Count == 0)
            {
                return;
            }

            if(_timerSpawn.IsStarted() && _timerSpawn.IsTimedOut())
            {
                _eSpawnState = ESpawnState.Simultaneous;
                _fElapsedTimeSimultaneous = 0.0f;
                _SimultaneousCount = 0;
                // Starting at a full period makes the first attempt happen on the next update
                // instead of one period late.
                _fElapsedTimeSimultaneous = _performAction.SimultaneousSpawnPeriod;
            }
        }
                
        /// <summary>
        /// Takes the GameObject returned by LoadResourceByObject, gives it the patrol path as a
        /// repeating patrol plus the tag and team, and places it at the agent's position plus an
        /// offset chosen round-robin by _spawnCount; an optional spawn effect is moved to the same
        /// spot. It returns true on every path, and the caller ignores the result.
        /// </summary>
        bool CreateUnit()
        {
            GameObject objPrefab = ResourceManager.instance.LoadResourceByObject<GameObject>(_performAction.Prefab);
            
            AIAgent spawnedAgent = objPrefab.GetComponent<AIAgent>();
            if (spawnedAgent != null && _performAction.PatrolPoint != null)
            {
                spawnedAgent.PerformPatrolProperties.PatrolPathGroupName = _performAction.PatrolPoint.name;
                spawnedAgent.PerformPatrolProperties.PatrolType = EAIMoveType.eRepeat;
            }
            
            Unit objUnit = objPrefab.GetComponent<Unit>();
            if (objUnit != null)
            {
                objUnit.UnitTag = _performAction.UnitTag;
                objUnit.teamEnum = agent.Owner.teamEnum;
            }
            
            // Example: three points and _spawnCount 4 give index 1; offsets are added along world
            // axes, so the agent's rotation is not applied.
            int nIndex = _spawnCount % _listSpawnPoint.Count;
            Vector3 SpawnPosition = (this.agent.transform.position + _listSpawnPoint[nIndex]);


            objPrefab.transform.position = SpawnPosition;
            
            
            if(_performAction.UnitSpawnFX != null)
            {
                GameObject objFX = ResourceManager.instance.LoadResourceByObject<GameObject>(_performAction.UnitSpawnFX, true);
                if(objFX != null)
                {
                    objFX.transform.position = SpawnPosition;
                }
            }

            return true;
        }

        /// <summary>
        /// Example: SimultaneousSpawnPeriod 0.5, UnitSpawnSimultaneousCount 3,
        /// UnitSpawnConditionCount 5 and four tagged allies give one unit at once; the tag count is
        /// then 5, so the next two attempts create nothing but still count toward the three.
        /// </summary>
        void UpdateUnitSimultaneous()
        {
            if (_fElapsedTimeSimultaneous >= _performAction.SimultaneousSpawnPeriod)
            {
                // Subtracting instead of zeroing keeps any overshoot, so attempts stay close to
                // the configured spacing.
                _fElapsedTimeSimultaneous -= _performAction.SimultaneousSpawnPeriod;
                
                if (SpawnUnitCount() < _performAction.UnitSpawnConditionCount)
                {
                    //Create Unit.
                    CreateUnit();
                    _spawnCount++;
                }
                // Attempts count whether or not a unit was created, so a period always ends after
                // the configured number of attempts.
                _SimultaneousCount++;
                if(_SimultaneousCount >= _performAction.UnitSpawnSimultaneousCount)
                {
                    _eSpawnState = ESpawnState.SpawnEnd;
                }
            }
            else
            {
                _fElapsedTimeSimultaneous += Time.deltaTime;
            }
        }

        /// <summary>
        /// Runs for one frame per period: counts the period, ends the action at UnitSpawnLimit, or
        /// else returns to SpawnBegin with a restarted wait.
        /// </summary>
        void UpdateSpawnEnd()
        {
            _spawnPeriodCount++;
            if (_spawnPeriodCount >= _performAction.UnitSpawnLimit)
            {
                EndAction();
                return;
            }
            _eSpawnState = ESpawnState.SpawnBegin;
            _timerSpawn.Start();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // Dispatches to the handler for the current spawn state; None does nothing.
            switch (_eSpawnState)
            {
                case ESpawnState.None:
                break;
                case ESpawnState.SpawnBegin:
                    UpdateUnitSpawnBegin();
                break;
                case ESpawnState.Simultaneous:
                    UpdateUnitSimultaneous();
                break;
                case ESpawnState.SpawnEnd:
                    UpdateSpawnEnd();
                break;
            }
        }
    }
}
