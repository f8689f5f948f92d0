/*
 * Tracks, for one AI agent, a table of hostile units with an aggro score and picks the
 * highest-scoring one as the main enemy. Entries enter through damage, targeting and ally-contact
 * callbacks, a range scan and forced special targets. Init must run first; Update then adds frame
 * time and, once the refresh interval has passed, runs RefreshAggro and PickMainEnemy and hands
 * the results to the agent. RefreshAggro drops stale or invalid entries, turns accumulated damage
 * into score weighted by distance, and decays the score over time. Release empties the table and
 * clears the agent, which makes Update return early.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// Represents an enemy infomation for controll aggro.
    /// </summary>
    public class EnemyInfo
    {
        /// <summary>
        /// Key of the entry in the calculator's map; every creation site here stores the unit's
        /// cachedInstanceID.
        /// </summary>
        public int id { get; set; }

        public Unit unit { get; set; }

        public AIAgent agent { get; set; }
        
        /// <summary>
        /// Time stamp of the latest contact; RefreshAggro compares it with the out-of-range
        /// response time to expire entries that stay outside the sensor radius.
        /// </summary>
        public float contactTime { get; set; }

        /// <summary>
        /// Score compared by PickMainEnemy and PickAttackableEnemy. It starts at MinAggroValue, and
        /// RefreshAggro floors it there after each decay.
        /// </summary>
        public float aggroValue { get; set; }

        /// <summary>
        /// Time at which decay was last applied, so each refresh subtracts only the decay for the
        /// time since then.
        /// </summary>
        public float decreaseAggroTime { get; set; }

        /// <summary>
        /// Damage received since the last in-range refresh; RefreshAggro converts it into aggro and
        /// resets it to zero.
        /// </summary>
        public float accumDamage { get; set; }
    }


    /// <summary>
    /// Represents an aggro calculator.
    /// </summary>
    public class AggroManagedCalc : MonoBehaviour, AggroCalculatorBase
    {
        /// <summary>
        /// Set by Init and cleared by Release; Update returns early while it is null.
        /// </summary>
        private AIAgent _agent;
        
        //Target Info
        private Unit _mainEnemy;
        /// <summary>
        /// Highest-aggro enemy inside the firing angle; in this class only PickAttackableEnemy and
        /// Release change it.
        /// </summary>
        private Unit _attackableEnemy;

        //Cached variables
        private float _cachedDeltaTime;
        /// <summary>
        /// Time.time cached by the last Update that passed its guards; every new or refreshed entry
        /// is stamped with this value.
        /// </summary>
        private float _cachedAccumTime;
        /// <summary>
        /// Seconds accumulated since the last refresh; UpdateAggro resets it once it exceeds
        /// _aggroRefreshTime.
        /// </summary>
        private float _deltaTime;

        //Cached Values
        private float _aggroRefreshTime;
        private UnitManager _unitManager;
        private float _outrangeResponseTime;
        private int _difficulty;
        /// <summary>
        /// All tracked enemies keyed by cachedInstanceID, so a unit is never held twice.
        /// </summary>
        private readonly Dictionary<int, EnemyInfo> _enemyInfoMap = new Dictionary<int, EnemyInfo>();
        /// <summary>
        /// Rebuilt by each RefreshAggro from the surviving entries. The pick methods choose only
        /// from this list, so an entry added after a refresh is not a candidate until the next one.
        /// </summary>
        private readonly List<EnemyInfo> _enemyInfoList = new List<EnemyInfo>();
        /// <summary>
        /// Keys collected during the map walk and removed afterwards, because removing from a
        /// Dictionary while enumerating it throws.
        /// </summary>
        private readonly List<int> _removeList = new List<int>();
        private AggroDefine      _aggroValueDefine = new AggroDefine();

        #region RelatedControllInspector Methods
        public AIAgent agent { get { return _agent; } }
		public Unit mainEnemy { get { return _mainEnemy; } }
		public Unit attackableEnemy { get { return _attackableEnemy; } }

        #endregion

        /// <summary>
        /// Clear aggro information.
        /// Must call this function when the enemy is spawned.
        /// </summary>
        public void Clear()
        {
            _enemyInfoMap.Clear();
            _enemyInfoList.Clear();
            _removeList.Clear();
        }

        /// <summary>
        /// Initialize AggroCalculator.
        /// </summary>
        public void Init(AIAgent agent)
        {
            _agent = agent;
            // Throws before any state is reset when no agent is given.
            if (_agent == null)
            {
                throw new System.Exception("AggroCalculator 에 AIAgent 가 없어요.");
            }

            Clear();
            _aggroValueDefine      = GameManager.instance.AggroValueDefine;
            // Both settings are scaled by 0.001, so a configured 500 becomes a 0.5 second
            // interval.
            _aggroRefreshTime      = agent.SeekEnemyProperties.AggroRefreshTime * 0.001f;
            _unitManager           = Singleton<UnitManager>.instance;
            _outrangeResponseTime  = GameManager.instance.AggroValueDefine.OutrangeResponseTime * 0.001f;
            // Cached once; BroadcastEnemyContact passes it to IsSameDetectingTag to filter which
            // allies are alerted.
            _difficulty            = Singleton<CampaignManager>.instance.difficulty;
        }

        /// <summary>
        /// Release AggroCalculator.
        /// Must call this function when the enemy is removed.
        /// </summary>
        public void Release()
        {
            // The table is emptied before the references are dropped; with _agent null Update
            // returns at once, and with _unitManager null UpdateAggro skips refreshing.
            Clear();
            _agent                = null;
            _mainEnemy            = null;
            _attackableEnemy      = null;
            _aggroValueDefine     = null;
            _unitManager          = null;
        }

        /// <summary>
        /// Calculate aggro. (for once)
        /// </summary>
        private void Update()
        {
            // Nothing accumulates while the game is paused, without an agent, or while aggro is
            // held, so neither the time stamp nor the refresh timer advances then.
            if (TSingleton<GameEnviroment>.instance.isPauseGame) return;
			if (agent == null)                                   return;
			if (agent.holdAggro)                                 return;

			_cachedDeltaTime = Time.deltaTime;
			_cachedAccumTime = Time.time;

            // Accumulates across frames: with a 0.5 s interval and 0.2 s frames, the third frame
            // reaches 0.6 and triggers a refresh.
            _deltaTime += _cachedDeltaTime;
            
            UpdateAggro();
        }

        /// <summary>
        /// Search an enemy and update aggro value repeatedly.
        /// </summary>
        /// <returns></returns>
        private IEnumerator CalcAggro()
        {
            // Loops forever, refreshing and picking once per _aggroRefreshTime. It runs only if
            // started as a coroutine, and unlike UpdateAggro it does not copy the results to the
            // agent.
            while (true)
            {
                RefreshAggro();
                PickMainEnemy();
                yield return new WaitForSeconds(_aggroRefreshTime);
            }
        }

        public void UpdateAggro()
        {
			if (agent.holdAggro)
				return;

            // The comparison is strict, and the timer is reset to zero rather than reduced, so
            // time beyond the interval is dropped.
            if (_unitManager != null && _deltaTime > _aggroRefreshTime)
            {
                _deltaTime = 0.0f;
                RefreshAggro();
                PickMainEnemy();
				// Results reach the agent only here; _attackableEnemy carries whatever
				// PickAttackableEnemy last set.
				_agent.mainEnemy = _mainEnemy;
				_agent.attackableEnemy = _attackableEnemy;
			}
		}

		/// <summary>
		/// Notify an event of getting attacked from target.
		/// </summary>
		/// <param name="actor">Target which an actor hit you.</param>
		/// <param name="damage">An attck point of actor.</param>
		public void OnDamagedFrom(Unit actor, float damage)
        {
            // The guards run in order and any failure ignores the hit. Unlike the other callbacks,
            // only a full-forced special target blocks it, so damage still counts under other
            // special target modes.
            if (!_agent.Owner.IsEnemy(actor))       return;
            if (!_agent.Owner.RenderVisible)        return; // 무적상태에서는 아무것도 하지 않습니다.
			if (!actor.IsDetectable)                return;
            if (!_agent.IsCompleteTrojectory(actor))  return;
            if (IsFullForcedTargetType())           return;
			if (agent.HasMaskFlag(actor.UnitType))  return;

            float distance = Vector3.Distance(actor.transform.position, _agent.Owner.transform.position);
            // Attackers farther than _ResponseRadius are ignored; the comparison is strict, so one
            // exactly on the radius still counts.
            if (_agent._ResponseRadius < distance)  return;

            int targetId = actor.cachedInstanceID;
            if (_enemyInfoMap.ContainsKey(targetId))
            {
                //Accumulate the attack power which the target deal damge.
                //Zero or more values ​​can be accumulated during refresh aggro time.
                _enemyInfoMap[targetId].contactTime = _cachedAccumTime;
                // Damage piles up until the next refresh turns it into aggro; two hits of 30 and
                // 20 leave accumDamage at 50.
                _enemyInfoMap[targetId].accumDamage += damage;
            }
            else
            {
				EnemyInfo enemyInfo = null;

				enemyInfo                   = new EnemyInfo();
                enemyInfo.id                = targetId;
                enemyInfo.unit              = actor;
                enemyInfo.agent             = null;
                enemyInfo.contactTime       = _cachedAccumTime;
                // A new entry starts at the floor score and carries the damage of this hit, so the
                // first refresh already weighs it.
                enemyInfo.aggroValue        = _aggroValueDefine.MinAggroValue;
                enemyInfo.decreaseAggroTime = _cachedAccumTime;
                enemyInfo.accumDamage       = damage;

                _enemyInfoMap.Add(enemyInfo.id, enemyInfo);
            }

            // Allies are alerted on every qualifying hit, whether or not the attacker is new.
            BroadcastEnemyContact(actor);
        }

        /// <summary>
        /// Notify an event when the target of the other player is set to the enemy you are containing.
        /// </summary>
        /// <param name="actor"></param>
        public void OnTargetedFrom(Unit actor)
        {
			if (!_agent.Owner.IsEnemy(actor))            return;
			if (!actor.IsDetectable)                     return;
            if (!_agent.IsCompleteTrojectory(actor))     return;
            // Any special target, not just a full-forced one, suppresses targeting notices.
            if (HasSpecialTarget())                      return;
			if (agent.HasMaskFlag(actor.UnitType))       return;
            
			float distance = Vector3.Distance(actor.transform.position, _agent.Owner.transform.position);
			if (_agent._ResponseRadius < distance)       return;
            
            int targetId = actor.cachedInstanceID;
            if (_enemyInfoMap.ContainsKey(targetId))
            {
                // A known enemy only gets its contact time refreshed; no damage is added.
                _enemyInfoMap[targetId].contactTime = _cachedAccumTime;
            }
            else
            {
                EnemyInfo enemyInfo             = new EnemyInfo();
                enemyInfo.id                    = targetId;
                enemyInfo.unit                  = actor;
                enemyInfo.agent                 = null;
                enemyInfo.contactTime           = _cachedAccumTime;
                enemyInfo.aggroValue            = _aggroValueDefine.MinAggroValue;
                enemyInfo.decreaseAggroTime     = _cachedAccumTime;
                enemyInfo.accumDamage           = 0;

                _enemyInfoMap.Add(enemyInfo.id, enemyInfo);
				// Allies are alerted only when the enemy is newly added, so repeated targeting
				// does not broadcast again.
				BroadcastEnemyContact(actor);
            }
        }

        /// <summary>
        /// Notify an event when the other enemy is seeking enemy.
        /// </summary>
        /// <param name="enemy"></param>
        public void OnEnemyContact(Unit enemy)
        {
			if (!_agent.Owner.IsEnemy(enemy))           return;
			if (!enemy.IsDetectable)                    return;
            if (!_agent.IsCompleteTrojectory(enemy))    return;
            if (HasSpecialTarget())                     return;
			if (agent.HasMaskFlag(enemy.UnitType))      return;

			float distance = Vector3.Distance(enemy.transform.position, _agent.Owner.transform.position);
			if (_agent._ResponseRadius < distance)      return;
			
			int targetId = enemy.cachedInstanceID;
            // Known enemies are left untouched, and nothing is broadcast from this path.
            if (!_enemyInfoMap.ContainsKey(targetId))
            {
                EnemyInfo enemyInfo = new EnemyInfo();
                enemyInfo.id = targetId;
                enemyInfo.unit = enemy;
                enemyInfo.agent = null;
                enemyInfo.contactTime = _cachedAccumTime;
                enemyInfo.aggroValue = _aggroValueDefine.MinAggroValue;
                enemyInfo.decreaseAggroTime = _cachedAccumTime;
                enemyInfo.accumDamage = 0.0f;

                _enemyInfoMap.Add(enemyInfo.id, enemyInfo);
            }
        }
        
        /// <summary>
        /// Update contact time and aggro value of enemies.
        /// </summary>
        public void RefreshAggro()
        {
            // Special targets are merged first and the range scan runs second, so the walk below
            // already sees every entry added during this refresh.
            InsertSpecialTargetToEnemyMap();
            SearchEnemyByRange();

            _removeList.Clear();
            _enemyInfoList.Clear();

            try
            {
                // Each entry is queued for removal, skipped, or copied into _enemyInfoList.
                foreach (var obj in _enemyInfoMap)
                {
                    if (obj.Value.unit == null || obj.Value.unit.transform == null)
                    {
                        _removeList.Add(obj.Key);
                    }
                    else if (obj.Value.unit.death || !obj.Value.unit.IsDetectable || !obj.Value.unit.isActiveAndEnabled)
                    {
                        _removeList.Add(obj.Key);
                    }
                    else
                    {
                        // An entry whose trajectory is incomplete stays in the map but is left out
                        // of the candidate list for this refresh, and its damage and decay wait.
                        if (!agent.IsCompleteTrojectory(obj.Value.unit)) continue;

                        float distance = Vector3.Distance(agent.transform.position, obj.Value.unit.transform.position);
                        // Outside the sensor radius an entry keeps its score unchanged. It is
                        // dropped only after going longer than _outrangeResponseTime without
                        // contact, and never while aggro is held.
                        if (distance > agent._SensorRadius)
                        {
                            if (!agent.holdAggro && _cachedAccumTime - obj.Value.contactTime > _outrangeResponseTime)
                            {
                                _removeList.Add(obj.Key);
                                continue;
                            }
                        }
                        else
                        {
							// With MaxAttackPower 100, MaxDistance 100, both weights 1 and
							// minimums below the values: 50 damage gives 50*100/100 = 50, a
							// distance of 20 gives 20*100/100 = 20, and aggro rises by 50/20 =
							// 2.5.
							if (obj.Value.accumDamage > 0)
							{
								float weightedAttackPower = obj.Value.accumDamage * 100;
								weightedAttackPower /= _aggroValueDefine.MaxAttackPower;
								weightedAttackPower = Mathf.Clamp(weightedAttackPower, _aggroValueDefine.MinAttackPower, _aggroValueDefine.MaxAttackPower);

								obj.Value.accumDamage = 0;

								float weightedDistance = distance * 100;
								weightedDistance /= _aggroValueDefine.MaxDistance;
								weightedDistance = Mathf.Clamp(weightedDistance, _aggroValueDefine.MinDistance, _aggroValueDefine.MaxDistance);

								// Closer attackers gain more, because the distance term divides
								// the damage term.
								obj.Value.aggroValue += ((weightedAttackPower * _aggroValueDefine.AttackPowerWeight) / weightedDistance) * _aggroValueDefine.DistanceWeight;
							}

							// Being in range counts as contact, so the out-of-range timer restarts
							// from here.
							obj.Value.contactTime = _cachedAccumTime;

							// Decay is linear in elapsed time: 2 s since the last decay, with
							// DecreaseAggroTime 1 and DecreaseAggroValue 0.5, removes 1.0 before
							// the floor is applied.
							float deltaTime = _cachedAccumTime - obj.Value.decreaseAggroTime;
							obj.Value.decreaseAggroTime = _cachedAccumTime;
                            obj.Value.aggroValue -= (deltaTime / _aggroValueDefine.DecreaseAggroTime) * _aggroValueDefine.DecreaseAggroValue;

							if (obj.Value.aggroValue < _aggroValueDefine.MinAggroValue)
								obj.Value.aggroValue = _aggroValueDefine.MinAggroValue;
                        }
                        _enemyInfoList.Add(obj.Value);
                    }
                }
            }
            catch (System.Exception e)
            {
                // An exception stops the walk and is only logged. Keys queued so far are still
                // removed below, and the candidate list holds only the entries reached.
                Debug.LogError("ResetAggro : " + e.ToString());
            }

            for (int i = 0, cnt = _removeList.Count; i < cnt; ++i)
            {
                _enemyInfoMap.Remove(_removeList[i]);
            }
        }
        
        /// <summary>
        /// Select a main target of the highest aggro and gather information on the target.
        /// </summary>
        public void PickMainEnemy()
        {
            _mainEnemy = null;
            // With no candidates the main enemy is left null.
            if (!_enemyInfoList.Any()) return;

            // The search starts at -1, so any score above that wins; on equal scores the earlier
            // list entry is kept.
            float maxValue = -1.0f;
            int idx = -1;
            for (int j = 0, cnt2 = _enemyInfoList.Count; j < cnt2; ++j)
            {
                if (_enemyInfoList[j].aggroValue > maxValue)
                {
                    maxValue = _enemyInfoList[j].aggroValue;
                    idx = j;
                }
            }

            // The best entry is used only if UnitManager still holds it; otherwise the main enemy
            // stays null rather than falling back to the next best.
            if (idx > -1 && _unitManager.ContainsUnit(_enemyInfoList[idx].id))
                _mainEnemy = _enemyInfoList[idx].unit;
        }

        /// <summary>
        /// Select a main target of the highest that is an in angle for firing and gather information on the target.
        /// </summary>
        public void PickAttackableEnemy()
        {
            _attackableEnemy = null;
            if (!_enemyInfoList.Any()) return;

            float maxAggroValue = -1.0f;
            int index = -1;

            for (int j = 0, cnt = _enemyInfoList.Count; j < cnt; ++j)
            {
                // Entries outside the firing angle are skipped, so the result can differ from the
                // main enemy, or be null even when candidates exist.
                if(_enemyInfoList[j].aggroValue > maxAggroValue 
                    && agent.IsInAngleToFire(_enemyInfoList[j].unit.transform.position))
                {
                    maxAggroValue = _enemyInfoList[j].aggroValue;
                    index = j;
                }
            }

            if (index > -1 && _unitManager.ContainsUnit(_enemyInfoList[index].id))
                _attackableEnemy = _enemyInfoList[index].unit;
        }

        /// <summary>
        /// Search enemies located within the radius of reaction.
        /// </summary>
        /// <returns></returns>
        public bool SearchEnemyByRange()
        {
            // Returns false without scanning when the agent already has an enemy, and true without
            // scanning while a special target exists; RefreshAggro ignores the result.
            if (agent.GetEnemy() != null)           return false;
            if (HasSpecialTarget())                 return true;

            List<Unit> targetList = _unitManager.GetEnemyList(_agent.Owner.teamEnum);
			for (int i = 0, cnt = targetList.Count; i < cnt; ++i)
			{
				Unit target = targetList[i];
				if (target == null)                     continue;
				if (!target.isActiveAndEnabled)         continue;
				if (target.death || !target.IsDetectable)  continue;

				if (agent.HasMaskFlag(target.UnitType)) continue;

				float distance = Vector3.Distance(target.transform.position, _agent.Owner.transform.position);
				// The scan is bounded by _SensorRadius, the same radius RefreshAggro uses for
				// in-range updates.
				if (distance > _agent._SensorRadius)    continue;

				int targetId = target.cachedInstanceID;
				if (!_enemyInfoMap.ContainsKey(targetId))
				{
					EnemyInfo enemyInfo         = new EnemyInfo();
					enemyInfo.id                = targetId;
					enemyInfo.unit              = target;
					enemyInfo.agent             = null;
					enemyInfo.contactTime       = _cachedAccumTime;
					enemyInfo.aggroValue        = _aggroValueDefine.MinAggroValue;
					enemyInfo.decreaseAggroTime = _cachedAccumTime;
					enemyInfo.accumDamage       = 0.0f;

					_enemyInfoMap.Add(enemyInfo.id, enemyInfo);
				}

				// Every in-range enemy is broadcast on every scan, not only newly added ones.
				BroadcastEnemyContact(target);
			}
            return false;
        }
        
        /// <summary>
        /// When my target is detected, let you know to the nearby friendly unit.
        /// </summary>
        /// <param name="enemy"></param>
        /// <param name="radius"></param>
        public void BroadcastEnemyContact(Unit enemy, float radius = 100)
        {
			// Alerts every ally on the owner's team except the owner itself that passes
			// IsSameDetectingTag for the cached difficulty.
			List<Unit>	unitList = _unitManager.GetAllyList(agent.Owner.teamEnum);
			for (int i = 0, cnt = unitList.Count; i < cnt; ++i)
            {
                if (agent.Owner == unitList[i]) continue;
				if (!agent.Owner.IsSameDetectingTag(_difficulty, unitList[i])) continue;
				unitList[i].EnemyContactAlert(enemy);
			}
		}

        /// <summary>
        /// 강제 지정 타겟을 타겟팅합니다
        /// (강제 지정 타겟은 Spawn에서 SpawnedUnitAI를 통해 따로 넣어줍니다.)
        /// </summary>
        public void InsertSpecialTargetToEnemyMap()
        {
            if (!HasSpecialTarget()) return;

            List<UnitBase> unitList = new List<UnitBase>();
            int cnt = agent.AiBehaviourProperty.SpecialTarget.Length;
            UnitBase spTarget = null;
            for (int i = 0; i < cnt; ++i)
            {
                spTarget = agent.AiBehaviourProperty.SpecialTarget[i];
                if (spTarget != null)
                {
                    // Special targets that UnitManager no longer holds, that are undetectable, or
                    // whose trajectory is incomplete are dropped from the array below.
                    if (!_unitManager.ContainsUnit(spTarget.cachedInstanceID)) continue;
                    if (!spTarget.IsDetectable) continue;
                    if (!agent.IsCompleteTrojectory(spTarget)) continue;

                    unitList.Add(spTarget);

                    int targetId = spTarget.cachedInstanceID;
                    if (!_enemyInfoMap.ContainsKey(targetId))
                    {
                        // The entry stores the Unit that UnitManager returns for the id rather
                        // than spTarget itself.
                        Unit unit = Singleton<UnitManager>.instance.GetUnitInstanceID(targetId);
                        EnemyInfo enemyInfo = new EnemyInfo();
                        enemyInfo.id = targetId;
                        enemyInfo.unit = unit;
                        enemyInfo.agent = null;
                        enemyInfo.contactTime = _cachedAccumTime;
                        enemyInfo.aggroValue = _aggroValueDefine.MinAggroValue;
                        enemyInfo.decreaseAggroTime = _cachedAccumTime;
                        enemyInfo.accumDamage = 0.0f;

                        _enemyInfoMap.Add(enemyInfo.id, enemyInfo);
                    }
                }
            }

            // Rewrites the array with only the surviving targets, or null when none remain. That
            // makes HasSpecialTarget false and lets range scanning and contact notices resume.
            agent.AiBehaviourProperty.SpecialTarget = null;
            cnt = unitList.Count;
            if (cnt > 0)
            {
                agent.AiBehaviourProperty.SpecialTarget = new Unit[cnt];
                for(int i = 0; i < cnt; ++i)
                {
                    agent.AiBehaviourProperty.SpecialTarget[i] = unitList[i];
                }
            }
        }

        private bool HasSpecialTarget()
        {
            // A null array and an empty one both count as no special target.
            if (agent.AiBehaviourProperty.SpecialTarget != null && agent.AiBehaviourProperty.SpecialTarget.Length > 0)
            {
                return true;
            }

            return false;
        }

        private bool IsFullForcedTargetType()
        {
            // Only this mode blocks damage notices in OnDamagedFrom.
            if (HasSpecialTarget() && agent.AiBehaviourProperty.SpecialTargetAttackType == ESpecialTargetAttackType.eFullForcedTarget)
                return true;

            return false;
        }
    }
}
