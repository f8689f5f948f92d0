/*
 * Singleton that turns loaded FSM data into runnable StateMachine objects. Initialize registers
 * every known action and condition name in two static hash-keyed tables, then asks NCLoader to
 * load a fixed list of machine data sets. CreateFsm walks a data element's nodes and conditions
 * and strips each stored type name to its last segment. It then looks the name up by hash, builds
 * the task through the name switches, and wires states, sub machines, condition tasks and
 * complete-all transitions. A task is built only when its name is both registered and listed in
 * its CreateInstance switch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO.FSM
{
    public class StateFactory : TSingleton<StateFactory>
    {
        /// <summary>
        /// The tables are cleared first, so a second Initialize rebuilds them without
        /// duplicate-name errors. Names are registered before any data set is loaded.
        /// </summary>
        public void Initialize()
        {
             _actionMaps.Clear();
            _conditionMaps.Clear();

            AddActions();
            AddConditions();

            // Loaded in this fixed order: names without a NestedFSM part first, then the NestedFSM
            // combat sets, then the NestedFSM attack sets.
            TSingleton<NCLoader>.instance.Load("ai_AirCraftFSM");
            TSingleton<NCLoader>.instance.Load("ai_GenericFSM");
            TSingleton<NCLoader>.instance.Load("ai_HelicopterFSM");
            TSingleton<NCLoader>.instance.Load("ai_InfantryFSM");
            TSingleton<NCLoader>.instance.Load("ai_ShipFSM");
            TSingleton<NCLoader>.instance.Load("ai_TurretFSM");
            TSingleton<NCLoader>.instance.Load("ai_VehicleFSM");
            TSingleton<NCLoader>.instance.Load("ai_PVPHelicopterFSM");
            TSingleton<NCLoader>.instance.Load("ai_DroneFSM");
            TSingleton<NCLoader>.instance.Load("ai_BossTankFSM");
            TSingleton<NCLoader>.instance.Load("ai_ArtilleryFSM");
            TSingleton<NCLoader>.instance.Load("ai_AchillesFSM");

            TSingleton<NCLoader>.instance.Load("ai_NestedFSM_AirCraftCombat");
            TSingleton<NCLoader>.instance.Load("ai_NestedFSM_GenericCombat");
            TSingleton<NCLoader>.instance.Load("ai_NestedFSM_HelicopterCombat");
            TSingleton<NCLoader>.instance.Load("ai_NestedFSM_InfantryCombat");
            TSingleton<NCLoader>.instance.Load("ai_NestedFSM_ShipCombat");
            TSingleton<NCLoader>.instance.Load("ai_NestedFSM_TurretCombat");
            TSingleton<NCLoader>.instance.Load("ai_NestedFSM_VehicleCombat");
            TSingleton<NCLoader>.instance.Load("ai_NestedFSM_PVPHelicopterCombat");
            TSingleton<NCLoader>.instance.Load("ai_NestedFSM_BossTankCombat");
            TSingleton<NCLoader>.instance.Load("ai_NestedFSM_ArtilleryCombat");
            TSingleton<NCLoader>.instance.Load("ai_NestedFSM_AchillesCombat");

            TSingleton<NCLoader>.instance.Load("ai_NestedFSM_PVPHelicopterAttack");
            TSingleton<NCLoader>.instance.Load("ai_NestedFSM_HelicopterAttackFSM");
            TSingleton<NCLoader>.instance.Load("ai_NestedFSM_BossTankAttack");
            TSingleton<NCLoader>.instance.Load("ai_NestedFSM_AchillesAttack");
        }
        /// <summary>
        /// After this, CreateFsm throws on any node that lists an action, since no name is
        /// registered.
        /// </summary>
        public override void Release()
        {
            _actionMaps.Clear();
            _conditionMaps.Clear();
        }
        /// <summary>
        /// Keys by Utility.GetHashCode of the name. A name whose hash is already present, whether
        /// repeated or colliding, is logged as an error and not stored, so the first entry stays.
        /// </summary>
        void AddAction(string className)
        {
            int hash = Utility.GetHashCode(className);
            if (_actionMaps.ContainsKey(hash) == false)
            {
                _actionMaps.Add(hash, className);
            }
            else
            {
                Debug.LogError(string.Format("{0}. already exists.", className));
            }
            
        }
        /// <summary>
        /// Same rule as AddAction, for the condition table.
        /// </summary>
        private void AddCondition(string className)
        {
            int hash = Utility.GetHashCode(className);
            if (_conditionMaps.ContainsKey(hash) == false)
            {
                _conditionMaps.Add(hash, className);
            }
            else
            {
                Debug.LogError(string.Format("{0}. already exists.", className));
            }
        }

        /// <summary>
        /// Matches the exact, case-sensitive name and returns a new instance on each call. Any name
        /// missing from the switch gives null.
        /// </summary>
        public ActionTask<AIAgent> CreateInstanceAction(string className)
        {
            ActionTask<AIAgent> action = null;

            switch (className)
            {
#region Generic
                case "ActionEvaluator":
                    action = new ActionEvaluator();
                    break;
                case "BuildPatrolPoint":
                    action = new BuildPatrolPoint();
                    break;
                case "FindEnemy":
                    action = new FindEnemy();
                    break;
                case "GenericBattleIdleAction":
                    action = new GenericBattleIdleAction();
                    break;
                case "GenericSkillAction":
                    action = new GenericSkillAction();
                    break;
                case "GenericDodgeAction":
                    action = new GenericDodgeAction();
                    break;
                case "MovePatrolPoint":
                    action = new MovePatrolPoint();
                    break;
                case "MovePatrolPointTypeAirCraft":
                    action = new MovePatrolPointTypeAirCraft();
                    break;
                case "MoveToEnemy":
                    action = new MoveToEnemy();
                    break;
                case "MoveToEnemyTypeAirCraft":
                    action = new MoveToEnemyTypeAirCraft();
                    break;
                case "MoveToPatrolPointInCombat":
                    action = new MoveToPatrolPointInCombat();
                    break;
                case "MovingEvent":
                    action = new MovingEvent();
                    break;
                case "NavalShipDeathMotion":
                    action = new NavalShipDeathMotion();
                    break;
                case "PlayDeathMotion":
                    action = new PlayDeathMotion();
                    break;
                case "ResetToIdle":
                    action = new ResetToIdle();
                    break;
                case "Respawn":
                    action = new Respawn();
                    break;
                case "SoldierDeathMotion":
                    action = new SoldierDeathMotion();
                    break;
                case "VehicleDeathMotion":
                    action = new VehicleDeathMotion();
                    break;
                case "UnitSpawnAction":
                    action = new UnitSpawnAction();
                    break;
                
#endregion

#region Attack
                case "AttackSelector":
                    action = new AttackSelector();
                    break;
                case "StandStillAttackAction":
                    action = new StandStillAttackAction();
                    break;
                case "CubanEightAttackAction":
                    action = new CubanEightAttackAction();
                    break;
                case "StrafeAttackAction":
                    action = new StrafeAttackAction();
                    break;
                case "SuicideAttack":
                    action = new SuicideAttack();
                    break;
                case "DroneDeathMotion":
                    action = new DroneDeathMotion();
                    break;
                case "LifeSpan":
                    action = new LifeSpan();
                    break;

#endregion

#region PVPHelicopter
                case "FollowParentUnit":
                    action = new FollowParentUnit();
                    break;
                case "MainUnitFire":
                    action = new MainUnitFire();
                    break;
                case "ChildUnitFire":
                    action = new ChildUnitFire();
                    break;
                case "UnitFireEvaluator":
                    action = new UnitFireEvaluator();
                    break;
#endregion

#region BossTank
                case "ArtilleryCalculate":
                    action = new ArtilleryCalculate();
                    break;
                case "AttackAfterAction":
                    action = new AttackAfterAction();
                    break;
                case "TakeOff":
                    action = new TakeOff();
                    break;
                case "AirplaneDodgeAction":
                    action = new AirplaneDodgeAction();
                    break;
                case "UnitRegenSpeed":
                    action = new UnitRegenSpeed();
                    break;

#endregion

#region Achilles
                case "AchillesDeathMotion":
                    action = new AchillesDeathMotion();
                    break;
                case "AchillesAttackSelector":
                    action = new AchillesAttackSelector();
                    break;
                case "FixedCubanEightAttackAction":
                    action = new FixedCubanEightAttackAction();
                    break;
#endregion

            }

            return action;
        }
        /// <summary>
        /// Condition counterpart of CreateInstanceAction: a new instance per call, null for a name
        /// it doesn't list.
        /// </summary>
        private ConditionTask<AIAgent> CreateInstanceCondition(string className)
        {
            ConditionTask<AIAgent> condition = null;
            switch (className)
            {
                case "CanStartPatrol":
                    condition = new CanStartPatrol();
                    break;
                case "HasEnemy":
                    condition = new HasEnemy();
                    break;
                case "IsCompletePatrol":
                    condition = new IsCompletePatrol();
                    break;
                case "IsDeath":
                    condition = new IsDeath();
                    break;
                case "IsStopCombat":
                    condition = new IsStopCombat();
                    break;
                case "RequireNewInitialize":
                    condition = new RequireNewInitialize();
                    break;
                case "IsStartAttackAction":
                    condition = new IsStartAttackAction();
                    break;
                case "IsStartDodgeAction":
                    condition = new IsStartDodgeAction();
                    break;
                case "IsStartSkillAction":
                    condition = new IsStartSkillAction();
                    break;
                case "IsStartSpawnAction":
                    condition = new IsStartSpawnAction();
                    break;
                case "IsStartCubanEightAttackAction":
                    condition = new IsStartCubanEightAttackAction();
                    break;
                case "IsStartStandStillAttackAction":
                    condition = new IsStartStandStillAttackAction();
                    break;
                case "IsStartStrafeAttackAction":
                    condition = new IsStartStrafeAttackAction();
                    break;
                case "IsStopAttack":
                    condition = new IsStopAttack();
                    break;
                case "HasParentUnit":
                    condition = new HasParentUnit();
                    break;

                case "CanMainUnitFire":
                    condition = new CanMainUnitFire();
                    break;
                case "IsPatrolAttackAction":
                    condition = new IsPatrolAttackAction();
                    break;
            }

            return condition;
        }

        /// <summary>
        /// Builds states in data order, then attaches conditions. The machine is returned with
        /// startState set but not entered, so the caller must call OnEnter before Update does any
        /// state work.
        /// </summary>
        public StateMachine CreateFsm(NCSaveElem elem, AIAgent agent)
        {
            StateMachine machine = new StateMachine();

            // nodeIndex holds the node count, read once before the loop.
            for (int nodeIndex = elem.Nodes.Count, i = 0; i < nodeIndex; ++i)
            {
                // A node with Id 0 goes to the concurrent list after its tasks are built. Any
                // other Id goes into the keyed table, where a repeated Id throws.
                State state = new State();
                state.Init(machine, agent, elem.Nodes[i].Id, elem.Nodes[i].Name, elem.Nodes[i].Repeat);

                // A nested node gets its sub machine loaded by the node's own name. Any actions
                // listed on that node are not built.
                if (elem.Nodes[i].IsNestedFSM)
                {
                    var agentMachine = TSingleton<NCLoader>.instance.LoadSubMachine(agent, elem.Nodes[i].Name);
                    if (agentMachine == null)
                    {
                        // A missing sub machine aborts the whole build, not just this node.
                        throw new Exception(string.Format("nestedFSM ({0}) 파일이 없어서 Sub FSM 을 생성할 수 없습니다.", elem.Nodes[i].Name));
                    }
                    state.SetSubMachine(agentMachine);
                }
                else
                {
                    for (int actIdx = 0; actIdx < elem.Nodes[i].Actions.Count; ++actIdx)
                    {
                        // The namespace of the stored type name ("TELRATO.FindEnemy") is dropped
                        // before lookup.
                        var className = elem.Nodes[i].Actions[actIdx].ClassName.Substring(elem.Nodes[i].Actions[actIdx].ClassName.LastIndexOf('.') + 1);

                        // The hash is the table key. The registered name stored under it is what
                        // the switch receives. A class name without a dot is used whole, because
                        // LastIndexOf returns -1 and Substring(0) keeps it all.
                        int hash = Utility.GetHashCode(className);
                        if (_actionMaps.ContainsKey(hash) == true)
                        {
                            string action = _actionMaps[hash];
                            var task = CreateInstanceAction(action);
                            // A registered name with no switch case is skipped silently, so the
                            // state simply lacks that action.
                            if (task == null)
                            {
                                continue;
                            }
                            // The action is given the hash as its id before it joins the state.
                            task.Init(agent, hash);
                            state.AddAction(task);
                        }
                        else
                        {
                            // An unregistered action name ends the build with an exception naming
                            // the full stored type name.
                            throw new Exception(string.Format("액션이 없어요. : {0}", elem.Nodes[i].Actions[actIdx].ClassName));
                        }

                    }
                }
                // 스레드
                if (elem.Nodes[i].Id == 0)
                    machine.AddConcurrentState(state);
                else
                    machine.AddState(state);
            }

            // Runs after every node exists, so a condition can refer to any node regardless of
            // data order.
            for (int conditionIdx = elem.Conditions.Count, i = 0; i < conditionIdx; ++i)
            {
                // FindState searches only the keyed table. Conditions whose source is node 0 or an
                // unknown id are dropped.
                var st = machine.FindState(elem.Conditions[i].SourceNode);
                if (st != null)
                {
                    // Unlike actions, an unregistered condition name is skipped without an error.
                    if (elem.Conditions[i].CompleteAction == false)
                    {
                        var className = elem.Conditions[i].ClassName.Substring(elem.Conditions[i].ClassName.LastIndexOf('.') + 1);

                        int hash = Utility.GetHashCode(className);
                        if (_conditionMaps.ContainsKey(hash))
                        {
                            string condition = _conditionMaps[hash];
                            var task = CreateInstanceCondition(condition);
                            task.Init(agent, hash, elem.Conditions[i].SourceNode, elem.Conditions[i].TargetNode);
                            st.AddConditionTask(task);
                        }
                    }
                    else
                    {
                        // A CompleteAction entry sets the all-actions-finished target; if several
                        // share a source, the last one wins.
                        st.AddTransition(0, elem.Conditions[i].TargetNode);
                    }
                }
            }

            // Only the id is stored here; StateMachine.OnEnter resolves it, and an id not in the
            // table leaves no current state on first entry.
            machine.startState = elem.StartState;

            return machine;
        }

        /// <summary>
        /// Each name here needs a matching case in CreateInstanceAction for CreateFsm to build it.
        /// </summary>
        private void AddActions()
        {
            AddAction("ActionEvaluator");
            AddAction("BuildPatrolPoint");
            AddAction("FindEnemy");
            AddAction("GenericBattleIdleAction");
            AddAction("GenericSkillAction");
            AddAction("GenericDodgeAction");
            AddAction("MovePatrolPoint");
            AddAction("MovePatrolPointTypeAirCraft");
            AddAction("MoveToEnemy");
            AddAction("MoveToEnemyTypeAirCraft");
            AddAction("MoveToPatrolPointInCombat");
            AddAction("MovingEvent");
            AddAction("NavalShipDeathMotion");
            AddAction("PlayDeathMotion");
            AddAction("ResetToIdle");
            AddAction("Respawn");
            AddAction("SoldierDeathMotion");
            AddAction("VehicleDeathMotion");
            AddAction("UnitSpawnAction");
           
            AddAction("AttackSelector");
            AddAction("StandStillAttackAction");
            AddAction("CubanEightAttackAction");
            AddAction("StrafeAttackAction");
            AddAction("SuicideAttack");
            AddAction("DroneDeathMotion");
            AddAction("LifeSpan");
           
            AddAction("FollowParentUnit");
            AddAction("MainUnitFire");
            AddAction("ChildUnitFire");
            AddAction("UnitFireEvaluator");
            
            AddAction("ArtilleryCalculate");
            AddAction("AttackAfterAction");
            AddAction("TakeOff");
            AddAction("AirplaneDodgeAction");
            AddAction("UnitRegenSpeed");
            
            AddAction("AchillesDeathMotion");
            AddAction("AchillesAttackSelector");
            AddAction("FixedCubanEightAttackAction");
        }
        /// <summary>
        /// Each name here needs a matching case in CreateInstanceCondition.
        /// </summary>
        private void AddConditions()
        {
            AddCondition("CanStartPatrol");
            AddCondition("HasEnemy");
            AddCondition("IsCompletePatrol");
            AddCondition("IsDeath");
            AddCondition("IsStopCombat");
            AddCondition("RequireNewInitialize");
            AddCondition("IsStartAttackAction");
            AddCondition("IsStartDodgeAction");
            AddCondition("IsStartSkillAction");
            AddCondition("IsStartSpawnAction");
            AddCondition("IsStartCubanEightAttackAction");
            AddCondition("IsStartStandStillAttackAction");
            AddCondition("IsStartStrafeAttackAction");
            AddCondition("IsStopAttack");
            AddCondition("HasParentUnit");
            AddCondition("IsPatrolAttackAction");

            AddCondition("CanMainUnitFire");
        }
        /// <summary>
        /// Static, so every StateFactory instance and every CreateFsm call share the same two
        /// tables.
        /// </summary>
        private static Dictionary<int, string> _actionMaps = new Dictionary<int, string>();
        private static Dictionary<int, string> _conditionMaps = new Dictionary<int, string>();
    }
}
