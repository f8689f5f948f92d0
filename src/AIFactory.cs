/*
 * Static helpers that set up an agent's AI parts. CreateAIMovement picks a movement class from the
 * unit type and initialises it with the owning agent. The Load methods overwrite fields of
 * property objects with rows looked up by index in tables held by the TableManager singleton. Each
 * loader returns early on a null property, then copies the shared action fields (priority,
 * execution period and probability, cool time, prewarm range) followed by fields specific to its
 * type; five of them also attach a new condition object. A missing row is reported with
 * Debug.LogError and leaves the fields unchanged.
 */
#define LOG_CRITICAL

using UnityEngine;
using TELRATO.AI;

namespace TELRATO
{
    public class AIFactory
    {
        /// <summary>
        /// 주행 성능 테이블 로딩
        /// </summary>
        /// <param name="tableIndex"></param>
        /// <param name="attribute"></param>
        /// <param name="penalty"></param>
        public static void LoadVehicleTable(int tableIndex, ref AIBehaviourProperty attribute, float penalty = 1.0f)
        {
            // Index 0 means there is no vehicle row: the attribute keeps its current values and
            // nothing is logged.
            if (tableIndex == 0) return;
            // A null result from the vehicle table counts as an unknown index and is only logged.
            VehicleMoveElem elem = Singleton<TableManager>.instance.vehclemanager.FindIndex(tableIndex);
            if (elem != null)
            {
                // penalty scales only forward maximum speed and forward acceleration. For example,
                // a row maximum speed of 80 with penalty 0.5 becomes 40, while minimum speed and
                // deceleration are copied unscaled.
                attribute.ForwardMaxSpeed = elem.ForwardMaxSpeed * penalty;
                attribute.ForwardMinSpeed = elem.ForwardMinSpeed;
                attribute.ForwardAcceleration = elem.ForwardAcceleration * penalty;
                attribute.ForwardDeacceleration = elem.ForwardDeAcceleration;
                // Yaw and pitch turning limits are copied unchanged, whatever the penalty.
                attribute.YawMaxAngularSpeed = elem.YawMaxAngularSpeed;
                attribute.YawAngularAcceleration = elem.YawAngularAcceleration;
                attribute.PitchMaxAngularSpeed = elem.PitchMaxAngularSpeed;
                attribute.PitchAngularAcceleration = elem.PitchAngularAcceleration;

                // Only this row supplies the horizontal dodge values. AIBehaviourProperty gives
                // them no field initializer, so an attribute never loaded here starts them at 0.
                attribute.HorizontalDodgeMaxSpeed = elem.HorizontalDodgeMaxSpeed;
                attribute.HorizontalDodgeAcceleration = elem.HorizontalDodgeAcceleration;
                attribute.HorizontalDodgeDeAcceleration = elem.HorizontalDodgeDeAcceleration;
            }
            else
            {
                // On a missing row, every field of attribute is left as it was.
                Debug.LogError("VehicleMoveTable : 없는 인덱스를 사용하려함 : " + tableIndex);
            }
        }

        public static AIMovement CreateAIMovement(EUnitType unitType, AIAgent owner)
        {
            // owner is checked before any movement is built, so a null owner throws
            // ArgumentException even for unit types that would return null.
            if (owner == null)
            {
                throw new System.ArgumentException("owner");
            }

            // Stays null for unit types that have no case below, so callers must handle a null
            // movement.
            AIMovement tmpMovement = null;

            switch (unitType)
            {
                // Each case constructs the movement and calls Initialize with owner before it is
                // returned. Infantry and squad leaders share SoldierMovement.
                case EUnitType.Infantry:
                case EUnitType.SquadLeader:
                    tmpMovement = new SoldierMovement();
                    tmpMovement.Initialize(owner);
                    break;

                case EUnitType.HeavyVehicle: // heavy = main tank
                case EUnitType.LightVehicle: // light = light tank
                    // Both vehicle weights share TankMovement.
                    tmpMovement = new TankMovement();
                    tmpMovement.Initialize(owner);
                    break;

                // Helicopter, drone, airplane and train units each get their own movement class.
                case EUnitType.Helicopter:
                    tmpMovement = new HelicopterMovement();
                    tmpMovement.Initialize(owner);
                    break;

                case EUnitType.Drone:
                    tmpMovement = new DroneMovement();
                    tmpMovement.Initialize(owner);
                    break;

                case EUnitType.LightNavalShip:
                case EUnitType.HeavyNavalShip:
                    // Light and heavy ships share one boat movement class.
                    tmpMovement = new AI.BoatMovementOnNavi();
                    tmpMovement.Initialize(owner);
                    break;

                // The ground turret and the three naval turret weapon slots all use
                // TurretMovement.
                case EUnitType.Turret:
                case EUnitType.NavalTurretWeaponA:
                case EUnitType.NavalTurretWeaponB:
                case EUnitType.NavalTurretWeaponC:
                    tmpMovement = new AI.TurretMovement();
                    tmpMovement.Initialize(owner);
                    break;

                case EUnitType.Airplane:
                    tmpMovement = new AI.FighterPlane();
                    tmpMovement.Initialize(owner);
                    break;

                case EUnitType.Train:
                    tmpMovement = new AI.TrainMovement();
                    tmpMovement.Initialize(owner);
                    break;

                // Unit types not listed fall through to here and get null.
                default:
                    break;
            }

            return tmpMovement;
        }

        /// <summary>
        /// WeaponBaseTable 로딩
        /// </summary>
        /// <param name="tableIndex"></param>        
        public static WeaponBaseData LoadDestructionBombTable(int tableIndex)
        {
            // Index 0 returns null without a lookup. Otherwise the table result is returned as it
            // is, and unlike the other loaders nothing is logged when it is null.
            if (tableIndex == 0)
                return null;

            return Singleton<TableManager>.instance.weaponbasetable.FindIndex(tableIndex);
        }

        /// <summary>
        /// AIAgentActionEvaluator.csv 로딩
        /// </summary>
        /// <param name="prop"></param>
        /// <param name="agent"></param>
        public static void LoadActionEvaluatorTable(ref ActionEvaluatorProp prop, AIAgent agent)
        {
            // A null prop stays null and nothing is logged.
            if (prop == null)
                return;

            // Only GlobalCoolTime is taken from the row; Index is the lookup key and is never
            // changed.
            AIAgentActionEvaluator tableElem = Singleton<TableManager>.instance.aIAgentActionEvaluatorTable.Find(prop.Index);
            if (tableElem != null)
            {
                prop.GlobalCoolTime = tableElem.GlobalCoolTime;
            }
            else if (prop.Index != 0)
            {
                // A missing row with Index 0 passes silently, and any other missing index is
                // logged with the agent's name. This is the only place agent is read, so agent is
                // dereferenced only on this path.
                Debug.LogError(string.Format("ActionEvaluatorTable Index-{0} 을 찾을 수 없음 [{1}]", prop.Index, agent.name));
            }
        }

        /// <summary>
        /// PerformAttackTable.csv 로딩
        /// </summary>
        /// <param name="props"></param>
        /// <param name="agent"></param>
        public static void LoadPerformAttackTable(ref PerformAttackProp[] props, AIAgent agent)
        {
            if (props == null)
                return;

            // Each element is looked up by its own Index. A missing row is logged and the loop
            // moves on, leaving that element's fields unchanged.
            for (int i = 0; i < props.Length; ++i)
            {
                // Find on performAttackTable is keyed by the prop's Index, and a null result
                // counts as missing.
                PerformAttack tableElem = Singleton<TableManager>.instance.performAttackTable.Find(props[i].Index);
                if (tableElem != null)
                {
                    // These fields overwrite whatever the prop held before, so table values take
                    // precedence over values set on the prop.
                    props[i].Priority = tableElem.Priority;
                    // ExecutionPeriod and CoolTime are copied as stored. PerformAction turns them
                    // into seconds only when its timers start, by multiplying by 0.001, so a
                    // CoolTime of 1500 gives a 1.5 second timer.
                    props[i].ExecutionPeriod = tableElem.ExecutionPeriod;
                    props[i].ExecutionProbability = tableElem.ExcutionProbability;
                    props[i].CoolTime = tableElem.CoolTime;
                    props[i].PrewarmTimeMin = tableElem.PrewarmTimeMin;
                    props[i].PrewarmTimeMax = tableElem.PrewarmTimeMax;
                    props[i].AttackRange = tableElem.AttackRange;
                    props[i].Duration = tableElem.Duration;
                    // Every successful load attaches a new PerformAttackCondition, which replaces
                    // any condition the prop already had.
                    props[i].performCondition = new PerformAttackCondition();
                }
                else
                {
                    // Array entries are logged even when Index is 0, unlike the loaders that take
                    // a single prop.
                    Debug.LogError(string.Format("PerformAttackTable Index-{0} 을 찾을 수 없음 [{1}]", props[i].Index, agent.name));
                }
            }
        }

        /// <summary>
        /// PerformDodgeTable.csv 로딩
        /// </summary>
        /// <param name="prop"></param>
        /// <param name="agent"></param>
        public static void LoadPerformDodgeTable(ref PerformDodgeProp prop, AIAgent agent)
        {
            if (prop == null)
                return;

            // Dodge rows add hit detection radius, dodge time, dodge distance and roll count to
            // the shared action fields.
            PerformDodge tableElem = Singleton<TableManager>.instance.performDodgeTable.Find(prop.Index);
            if (tableElem != null)
            {
                prop.Priority = tableElem.Priority;
                prop.ExecutionPeriod = tableElem.ExecutionPeriod;
                prop.ExecutionProbability = tableElem.ExcutionProbability;
                prop.CoolTime = tableElem.CoolTime;
                prop.PrewarmTimeMin = tableElem.PrewarmTimeMin;
                prop.PrewarmTimeMax = tableElem.PrewarmTimeMax;
                prop.HitDetectionRadius = tableElem.HitDetectionRadius;
                prop.DodgeTime = tableElem.DodgeTime;
                prop.DodgeDistance = tableElem.DodgeDistance;
                prop.RollCount = tableElem.RollCount;
                // A new PerformDodgeCondition replaces any earlier condition on each successful
                // load.
                prop.performCondition = new PerformDodgeCondition();
            }
            else if (prop.Index != 0)
            {
                Debug.LogError(string.Format("PerformDodgeTable Index-{0} 을 찾을 수 없음 [{1}]", prop.Index, agent.name));
            }
        }

        /// <summary>
        /// PerformSkillTable.csv 로딩
        /// </summary>
        /// <param name="props"></param>
        /// <param name="agent"></param>
        public static void LoadPerformSkillTable(ref PerformSkillProp[] props, AIAgent agent)
        {
            if (props == null)
                return;

            // Follows the same per-element pattern as the attack loader, but copies skill type and
            // skill effect index instead of range and duration.
            for (int i = 0; i < props.Length; ++i)
            {
                PerformSkill tableElem = Singleton<TableManager>.instance.performSkillTable.Find(props[i].Index);
                if (tableElem != null)
                {
                    props[i].Priority = tableElem.Priority;
                    props[i].ExecutionPeriod = tableElem.ExecutionPeriod;
                    props[i].ExecutionProbability = tableElem.ExcutionProbability;
                    props[i].CoolTime = tableElem.CoolTime;
                    props[i].PrewarmTimeMin = tableElem.PrewarmTimeMin;
                    props[i].PrewarmTimeMax = tableElem.PrewarmTimeMax;
                    props[i].SkillType = tableElem.SkillType;
                    props[i].SkillEffectIndex = tableElem.SkillEffectIndex;
                    // Attaches a new PerformSkillCondition, replacing the previous one.
                    props[i].performCondition = new PerformSkillCondition();
                }
                else
                {
                    Debug.LogError(string.Format("PerformSkillTable Index-{0} 을 찾을 수 없음 [{1}]", props[i].Index, agent.name));
                }
            }
        }

        /// <summary>
        /// SeekEnemyTable.csv 로딩
        /// </summary>
        /// <param name="prop"></param>
        /// <param name="agent"></param>
        public static void LoadSeekEnemyTable(ref SeekEnemyProp prop, AIAgent agent)
        {
            if (prop == null)
                return;

            SeekEnemy tableElem = Singleton<TableManager>.instance.seekEnemyTable.Find(prop.Index);
            if (tableElem != null)
            {
                // Scan time and aggro refresh time are copied as stored; the prop's own comments
                // give both in milliseconds.
                prop.SensorScanTime = tableElem.ScnsorScanTime;
                prop.AggroRefreshTime = tableElem.AggroRefreshTime;
            }
            else if (prop.Index != 0)
            {
                Debug.LogError(string.Format("SeekEnemyTable Index-{0} 을 찾을 수 없음 [{1}]", prop.Index, agent.name));
            }
        }

        /// <summary>
        /// PerformMoveToPointAttkTable.csv 로딩
        /// </summary>
        /// <param name="props"></param>
        /// <param name="agent"></param>
        public static void LoadPerformMoveToPointAttk(ref PerformMoveToPointAttk[] props, AIAgent agent)
        {
            if (props == null)
                return;

            for (int i = 0; i < props.Length; ++i)
            {
                // Reads performAttackTable, the same table LoadPerformAttackTable uses, so these
                // indices name attack rows. The copied fields match that loader, and only the
                // condition type differs.
                PerformAttack tableElem = Singleton<TableManager>.instance.performAttackTable.Find(props[i].Index);
                if (tableElem != null)
                {
                    props[i].Priority = tableElem.Priority;
                    props[i].ExecutionPeriod = tableElem.ExecutionPeriod;
                    props[i].ExecutionProbability = tableElem.ExcutionProbability;
                    props[i].CoolTime = tableElem.CoolTime;
                    props[i].PrewarmTimeMin = tableElem.PrewarmTimeMin;
                    props[i].PrewarmTimeMax = tableElem.PrewarmTimeMax;
                    props[i].AttackRange = tableElem.AttackRange;
                    props[i].Duration = tableElem.Duration;
                    props[i].performCondition = new PerformMoveToPointAttkCondition();
                }
                else
                {
                    Debug.LogError(string.Format("PerformMoveToPointAttk Index-{0} 을 찾을 수 없음 [{1}]", props[i].Index, agent.name));
                }
            }
        }

        /// <summary>
        /// PerformUnitSpawnTable.csv 로딩
        /// </summary>
        /// <param name="prop"></param>
        /// <param name="agent"></param>
        public static void LoadPerformUnitSpawn(ref PerformSpawnProp prop, AIAgent agent)
        {
            if (prop == null)
                return;

            // Besides the shared fields, spawn rows supply the unit index, spawn period, spawn
            // condition count, simultaneous count and period, and the spawn limit.
            PerformSpawn tableElem = Singleton<TableManager>.instance.performSpawnTable.Find(prop.Index);
            if (tableElem != null)
            {
                prop.Priority = tableElem.Priority;
                prop.ExecutionPeriod = tableElem.ExecutionPeriod;
                prop.ExecutionProbability = tableElem.ExcutionProbability;
                prop.CoolTime = tableElem.CoolTime;
                prop.PrewarmTimeMin = tableElem.PrewarmTimeMin;
                prop.PrewarmTimeMax = tableElem.PrewarmTimeMax;
                prop.UnitIndex = tableElem.UnitIndex;
                prop.UnitSpawnPeriod = tableElem.UnitSpawnPeriod;
                prop.UnitSpawnConditionCount = tableElem.UnitSpawnConditionCount;
                prop.UnitSpawnSimultaneousCount = tableElem.UnitSpawnSimultaneousCount;
                prop.SimultaneousSpawnPeriod = tableElem.SimultaneousSpawnPeriod;
                prop.UnitSpawnLimit = tableElem.UnitSpawnLimit;
                // Attaches a new PerformSpawnCondition, replacing the previous one.
                prop.performCondition = new PerformSpawnCondition();
            }
            else if (prop.Index != 0)
            {
                Debug.LogError(string.Format("PerformUnitSpawn Index-{0} 을 찾을 수 없음 [{1}]", prop.Index, agent.name));
            }
        }

        /// <summary>
        /// PerformCubanEightManeuver.csv 로딩
        /// </summary>
        /// <param name="prop"></param>
        /// <param name="agent"></param>
        public static void LoadPerformCubanEight(ref PerformCubanEightManeuverProp prop, AIAgent agent)
        {
            if (prop == null)
                return;

            // The Cuban eight, strafe, stand-still and suicide-attack loaders copy their rows but
            // set no performCondition, so each prop keeps whatever condition it already had.
            PerformCubanEight tableElem = Singleton<TableManager>.instance.performCubanEightTable.Find(prop.Index);
            if (tableElem != null)
            {
                prop.Priority = tableElem.Priority;
                prop.ExecutionPeriod = tableElem.ExecutionPeriod;
                prop.ExecutionProbability = tableElem.ExcutionProbability;
                prop.CoolTime = tableElem.CoolTime;
                prop.PrewarmTimeMin = tableElem.PrewarmTimeMin;
                prop.PrewarmTimeMax = tableElem.PrewarmTimeMax;
                // The distance limits for return, retreat and retreat patrol points are copied
                // directly, along with Duration.
                prop.MaxDistanceToReturn = tableElem.MaxDistanceToReturn;
                prop.MinDistanceToRetreat = tableElem.MinDistanceToRetreat;
                prop.RetreatPatrolPointMaxDistance = tableElem.RetreatPatrolPointMaxDistance;
                prop.RetreatPatrolPointMinDistance = tableElem.RetreatPatrolPointMinDistance;
                prop.Duration = tableElem.Duration;
            }
            else if (prop.Index != 0)
            {
                Debug.LogError(string.Format("PerformCubanEight Index-{0} 을 찾을 수 없음 [{1}]", prop.Index, agent.name));
            }
        }

        /// <summary>
        /// PerformStrafe.csv 로딩
        /// </summary>
        /// <param name="prop"></param>
        /// <param name="agent"></param>
        public static void LoadPerformStrafe(ref PerformStrafeManeuverProp prop, AIAgent agent)
        {
            if (prop == null)
                return;

            // Strafe rows carry only the shared action fields plus Duration.
            PerfromStrafe tableElem = Singleton<TableManager>.instance.performStrafeTable.Find(prop.Index);
            if (tableElem != null)
            {
                prop.Priority = tableElem.Priority;
                prop.ExecutionPeriod = tableElem.ExecutionPeriod;
                prop.ExecutionProbability = tableElem.ExcutionProbability;
                prop.CoolTime = tableElem.CoolTime;
                prop.PrewarmTimeMin = tableElem.PrewarmTimeMin;
                prop.PrewarmTimeMax = tableElem.PrewarmTimeMax;
                prop.Duration = tableElem.Duration;
            }
            else if (prop.Index != 0)
            {
                Debug.LogError(string.Format("PerformStrafe Index-{0} 을 찾을 수 없음 [{1}]", prop.Index, agent.name));
            }
        }

        /// <summary>
        /// PerformStandStill.csv 로딩
        /// </summary>
        /// <param name="prop"></param>
        /// <param name="agent"></param>
        public static void LoadPerformStandStill(ref PerformStandStillManeuverProp prop, AIAgent agent)
        {
            if (prop == null)
                return;

            // Stand-still uses the same set of fields as strafe.
            PerformStandStill tableElem = Singleton<TableManager>.instance.performStandStillTable.Find(prop.Index);
            if (tableElem != null)
            {
                prop.Priority = tableElem.Priority;
                prop.ExecutionPeriod = tableElem.ExecutionPeriod;
                prop.ExecutionProbability = tableElem.ExcutionProbability;
                prop.CoolTime = tableElem.CoolTime;
                prop.PrewarmTimeMin = tableElem.PrewarmTimeMin;
                prop.PrewarmTimeMax = tableElem.PrewarmTimeMax;
                prop.Duration = tableElem.Duration;
            }
            else if (prop.Index != 0)
            {
                Debug.LogError(string.Format("PerformStandStill Index-{0} 을 찾을 수 없음 [{1}]", prop.Index, agent.name));
            }
        }

        /// <summary>
        /// PerformSuicideAttack.csv 로딩
        /// </summary>
        /// <param name="prop"></param>
        /// <param name="agent"></param>
        public static void LoadPerformSuicideAttack(ref PerformSuicideAttackProp prop, AIAgent agent)
        {
            if (prop == null)
                return;

            // Suicide-attack rows also supply the explosion countdown, trigger range and attack
            // life span, plus the paths for the explosion effect and the movement sound.
            PerformSuicideAttack tableElem = Singleton<TableManager>.instance.performSuicideAttackTable.Find(prop.Index);
            if (tableElem != null)
            {
                prop.Priority = tableElem.Priority;
                prop.ExecutionPeriod = tableElem.ExecutionPeriod;
                prop.ExecutionProbability = tableElem.ExcutionProbability;
                prop.CoolTime = tableElem.CoolTime;
                prop.PrewarmTimeMin = tableElem.PrewarmTimeMin;
                prop.PrewarmTimeMax = tableElem.PrewarmTimeMax;
                prop.ExplosionCountDown = tableElem.ExplosionCountDown;
                prop.ExplosionTriggerRange = tableElem.ExplosionTriggerRange;
                prop.AttackLifeSpan = tableElem.AttackLifeSpan;
                prop.ExplosionFxPath = tableElem.ExplosionFxPath;
                prop.SoundPathMove = tableElem.SoundPathMove;
            }
            else if (prop.Index != 0)
            {
                Debug.LogError(string.Format("PerformSuicideAttack Index-{0} 을 찾을 수 없음 [{1}]", prop.Index, agent.name));
            }
        }
    }
}
