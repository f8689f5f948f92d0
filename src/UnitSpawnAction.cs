/*
 * Spawns waves of tagged units around the agent. Spawn offsets are gathered once from the
 * SpawnPoint group. Each wave waits UnitSpawnPeriod seconds, then makes UnitSpawnSimultaneousCount
 * attempts spaced SimultaneousSpawnPeriod apart; an attempt creates a unit only while fewer allies
 * carry the tag than UnitSpawnConditionCount. After UnitSpawnLimit waves the action ends, and
 * because the wave counter is a field, later executions of the same task end at once.
 */
using UnityEngine;
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion;

namespace TELRATO
{
	[Category("★ TELRATO AI Actions")]
    public class UnitSpawnAction : ActionTask<AIAgent>
    {
        enum ESpawnState
        {
            None,
            SpawnBegin,
            Simultaneous,
            SpawnEnd
        }

        /// <summary>
        /// Total units created, used to rotate through the spawn points.
        /// </summary>
        int _spawnCount = 0;
        /// <summary>
        /// Attempts made in the current wave, whether or not each one created a unit.
        /// </summary>
        int _SimultaneousCount = 0;
        /// <summary>
        /// Waves finished; it is never reset, so it caps the task over its whole life.
        /// </summary>
        int _spawnPeriodCount = 0;
        TELRATO.AI.PerformSpawnProp _performAction;
        StopWatchTimer _timerSpawn = new StopWatchTimer();
        private float _fElapsedTimeSimultaneous = 0.0f;
        private ESpawnState _eSpawnState;
        private List<Vector3> _listSpawnPoint = new List<Vector3>();

        protected override void OnExecute()
        {
            base.OnExecute();
            _performAction = agent.PerformSpawnProperties;
            if (_spawnPeriodCount >= _performAction.UnitSpawnLimit)
            {
                EndAction();
                return;
            }
            _eSpawnState = ESpawnState.SpawnBegin;
            _timerSpawn.Start(_performAction.UnitSpawnPeriod);

            BuildToSpawnPoint(_performAction.SpawnPoint);
        }

        private void BuildToSpawnPoint(GameObject groupObject)
        {
            // The offsets are cached after the first successful build, so later changes to the
            // group are not picked up.
            if (_listSpawnPoint.Count > 0)
            {
                return;
            }

            // GetComponentsInChildren includes the group itself. Any transform whose name contains
            // SpawnPoint_ counts, and its localPosition, relative to its own parent, is later
            // added to the agent's world position.
            Transform[] trList = groupObject.GetComponentsInChildren<Transform>();
            if (trList != null && trList.Length > 0)
            {
                for (int i = 0; i < trList.Length; ++i)
                {
                    string key = "SpawnPoint_";
                    if (trList[i].name.IndexOf(key) != -1)
                    {
                        _listSpawnPoint.Add(trList[i].localPosition);
                    }
                }
            }
        }

        private int SpawnUnitCount()
        {
            int count = 0;
            List<Unit> unitList = Singleton<UnitManager>.instance.GetAllyList(agent.Owner.teamEnum);
            int unitCount = unitList.Count;
            for (int i=0; i< unitCount; ++i)
            {
                if (unitList[i].UnitTag == _performAction.UnitTag)
                {
                    ++count;
                }
            }
            return count;
        }

        private void UpdateUnitSpawnBegin()
        {
            // With no spawn points the wave never leaves SpawnBegin, which also keeps the modulo
            // in CreateUnit from dividing by zero.
            if (_listSpawnPoint.Count == 0)
            {
                return;
            }

            if ( _timerSpawn.IsStarted() && _timerSpawn.IsTimedOut())
            {
                _eSpawnState = ESpawnState.Simultaneous;
                _fElapsedTimeSimultaneous = 0;
                _SimultaneousCount = 0;
                // Starting at a full period makes the first attempt happen on the first
                // Simultaneous tick.
                _fElapsedTimeSimultaneous = _performAction.SimultaneousSpawnPeriod; // 한 틱에 유닛을 바로 생성하는 문제
            } 
        }

        private bool CreateUnit()
        {
            GameObject unitObject = Singleton<ResourceManager>.instance.LoadResourceByObject<GameObject>(_performAction.Prefab);

            AIAgent unitAgent = unitObject.GetComponent<AIAgent>();
            if (unitAgent != null && _performAction.PatrolPoint != null)
            {
                unitAgent.PerformPatrolProperties.PatrolPathGroupName = _performAction.PatrolPoint.name;
                unitAgent.PerformPatrolProperties.PatrolType = EAIMoveType.eRepeat;
            }

            Unit unit = unitObject.GetComponent<Unit>();
            if (unit != null)
            {
                unit.UnitTag = _performAction.UnitTag;
                // Tag and team are the values SpawnUnitCount filters on.
                unit.teamEnum = agent.Owner.teamEnum;
            }

            // Round-robin: with three spawn points, the fourth unit uses point 0 again.
            int index = _spawnCount % _listSpawnPoint.Count;
            Vector3 pos = agent.transform.position + _listSpawnPoint[index];
            unitObject.transform.position = pos;

            if (_performAction.UnitSpawnFX != null)
            {
                GameObject fxObject = Singleton<ResourceManager>.instance.LoadResourceByObject<GameObject>(_performAction.UnitSpawnFX, true);
                if (fxObject != null)
                {
                    fxObject.transform.position = pos;
                }
            }
            return true;
        }

        private void UpdateUnitSimultaneous()
        {
            // Each attempt subtracts one period rather than zeroing, and no time is added on a
            // frame that makes an attempt. Example: a count of 3 and a period of 0.5 give attempts
            // on the first tick and roughly 0.5 and 1.0 seconds later.
            if (_fElapsedTimeSimultaneous >= _performAction.SimultaneousSpawnPeriod)
            {
                _fElapsedTimeSimultaneous -= _performAction.SimultaneousSpawnPeriod;

                // A skipped attempt still uses up a slot of the wave.
                if (SpawnUnitCount() < _performAction.UnitSpawnConditionCount)
                {
                    CreateUnit();
                    ++_spawnCount;
                }
                ++_SimultaneousCount;
                if (_SimultaneousCount >= _performAction.UnitSpawnSimultaneousCount)
                {
                    _eSpawnState = ESpawnState.SpawnEnd;
                }
            }
            else
            {
                _fElapsedTimeSimultaneous += Time.deltaTime;
            }
        }

        private void UpdateSpawnEnd()
        {
            // Runs for a single frame per wave.
            ++_spawnPeriodCount;
            if (_spawnPeriodCount >= _performAction.UnitSpawnLimit)
            {
                EndAction();
            }
            else
            {
                _eSpawnState = ESpawnState.SpawnBegin;
                // Restarted without a duration for the next wave's wait.
                _timerSpawn.Start();
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            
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
