/*
 * One node of the AI state machine. It owns action tasks, condition tasks that can leave the node,
 * and an optional nested machine that it enters, updates and exits with itself. OnEnter activates
 * every action into an active list. OnUpdate runs those actions, drops each one that returns
 * false, and takes a transition from a finished action's id. Once none remain, it either restarts
 * (Repeat) or goes to the complete-all target. Transitions go through the owning StateMachine, and
 * a target id of 0 means stay.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TELRATO.FSM
{
    public class State
    {
        private List<ConditionTask<AIAgent>> _conditions = new List<ConditionTask<AIAgent>>();
        private List<ActionTask<AIAgent>> _actionMap = new List<ActionTask<AIAgent>>();
        /// <summary>
        /// Maps a finished action's id to the next state id; a repeated action id throws in
        /// Dictionary.Add.
        /// </summary>
        private Dictionary<int, long> _transitions = new Dictionary<int, long>();
        public AIAgent agent { get; private set; }
        public long Id { get; private set; }
        public string Name { get; private set; }
        public bool Repeat { get; private set; }

        private StateMachine _machine;
        private StateMachine _subMachine;
        private List<ActionTask<AIAgent>> _activeActions = new List<ActionTask<AIAgent>>();
        /// <summary>
        /// Stays 0 unless AddTransition is called with action id 0; 0 means no transition when all
        /// actions finish.
        /// </summary>
        private long _ifCompleteAllAction;

        public StateMachine SubMachine
        {
            get { return _subMachine; }
        }

        public List<ActionTask<AIAgent>> ActionMap
        {
            get { return _actionMap; }
        }

        public void SetSubMachine(StateMachine machine)
        {
            this._subMachine = machine;
        }

        /// <summary>
        /// Must run before CheckCondition or OnUpdate, since both call into _machine.
        /// </summary>
        public void Init(StateMachine machine, AIAgent at, long id, string name, bool repeat) 
        {
            _machine = machine;
            this.agent = at;
            Id = id;
            Name = name;
            Repeat = repeat;
        }

        public void AddConditionTask(ConditionTask<AIAgent> conditionTask)
        {
            _conditions.Add(conditionTask);
        }

        public void AddAction(ActionTask<AIAgent> action)
        {
            _actionMap.Add(action);
        }

        /// <summary>
        /// Action id 0 is reserved for the all-actions-finished target, and a later call overwrites
        /// it.
        /// </summary>
        public void AddTransition(int actionId, long stateId)
        {
            if (actionId == 0)
                _ifCompleteAllAction = stateId;
            else
                _transitions.Add(actionId, stateId);
        }

        /// <summary>
        /// Conditions are tried in the order added, and the first true one wins. It returns false
        /// after starting the transition so StateMachine skips OnUpdate on the state just left.
        /// </summary>
        public bool CheckCondition()
        {
            for (int i = 0; i < _conditions.Count; ++i)
            {
                if (_conditions[i].CheckCondition() == true)
                {
                    _machine.Transition(_conditions[i].nextState);
                    return false;
                }
            }

            return true;
        }

        public virtual void OnEnter()
        {
            if (_subMachine != null)
                _subMachine.OnEnter();

            // Cleared first so a re-entry (Repeat, or Transition to the same id) doesn't list an
            // action twice.
            _activeActions.Clear();
            for (int i = 0; i < _actionMap.Count; ++i)
            {
                _actionMap[i].Activate();
                _activeActions.Add(_actionMap[i]);
            }
        }

        public virtual void OnExit()
        {
            if (_subMachine != null)
                _subMachine.OnExit();

            for (int i = 0; i < _activeActions.Count; ++i)
            {
                _activeActions[i].Deactivate();
            }
            _activeActions.Clear();
        }

        public virtual void OnUpdate()
        {
            if (_subMachine != null)
                _subMachine.Update();

            long transitionState = 0;

            if (_activeActions.Any())
            {
                // The index advances only when an action is kept, because RemoveAt shifts the next
                // action into slot i.
                for (int i = 0; i < _activeActions.Count;)
                {
                    if (false == _activeActions[i].ExecuteAction())
                    {
                        _activeActions[i].Deactivate();

                        // If several actions finish in one call, the last mapped one in list order
                        // decides the target.
                        if (_transitions.ContainsKey(_activeActions[i].myId))
                            transitionState = _transitions[_activeActions[i].myId];

                        _activeActions.RemoveAt(i);
                    }
                    else
                    {
                        ++i;
                    }
                }
            }
            else
            {
                // A state with no actions, such as a nested node, takes this branch on every call.
                if (Repeat)
                {
                    OnEnter();
                }
                else
                {
                    transitionState = _ifCompleteAllAction;
                }
            }

            if (transitionState != 0)
            {
                _machine.Transition(transitionState);
            }

        }
    }
}
