/*
 * Picks which PerformAction an AIAgent runs next. Init gathers the agent's attack, dodge, skill
 * and spawn actions whose Index is nonzero, and it sets a reevaluation interval. Update reruns
 * selection when that interval passes or when the agent has no action. Selection keeps actions
 * whose condition passes, whose checkCoolTime and checkPeriodTime flags are false and which win a
 * random roll, then takes the one with the highest priority. A higher-priority pick made while an
 * action runs waits in _nextAction and the running action is flagged to terminate. DoneAction
 * starts the finished action's cool timer and swaps in the waiting one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELRATO.AI;
using UnityEngine;
using Random = UnityEngine.Random;


namespace TELRATO
{
    public class AIActionEvaluator
    {
        /// <summary>
        /// Actions open for selection, rebuilt by each Init call; entries with Index 0 are left
        /// out.
        /// </summary>
        private readonly List<PerformAction> _actionsList = new List<PerformAction>();

        /// <summary>
        /// Scratch list that SelectAction reuses, sized to _actionsList so that refilling it never
        /// grows it.
        /// </summary>
        private List<PerformAction> _tmpActionCandidate;
        private AIAgent _agent;
        private float _actionCoolTime;
        private float _elapsedTime;

        /// <summary>
        /// A higher-priority action waiting for the running one to finish; while it is set,
        /// SelectAction returns at once.
        /// </summary>
        private PerformAction _nextAction;

        public void Init(AIAgent agent)
        {
            if (agent == null)
            {
                // A null agent is rejected before any state changes.
                throw new Exception();
            }

            _agent = agent;
            _actionsList.Clear();
            if (_agent.PerformAttackProperties != null)
            {
                for (int i = 0; i < _agent.PerformAttackProperties.Length; i++)
                {
                    if (_agent.PerformAttackProperties[i].Index != 0)
                    {
                        _actionsList.Add(_agent.PerformAttackProperties[i]);
                    }
                }
            }
            if (_agent.PerformDodgeProperties != null && _agent.PerformDodgeProperties.Index != 0)
            {
                _actionsList.Add(_agent.PerformDodgeProperties);
            }

            if (_agent.PerformSkillProperties != null)
            {
                for (int i = 0; i < _agent.PerformSkillProperties.Length; i++)
                {
                    if (_agent.PerformSkillProperties[i].Index != 0)
                    {
                        _actionsList.Add(_agent.PerformSkillProperties[i]);
                    }
                }

            }
            if (_agent.PerformSpawnProperties != null && _agent.PerformSpawnProperties.Index != 0)
            {
                _actionsList.Add(_agent.PerformSpawnProperties);
            }

            // GlobalCoolTime is raised to at least 0.2, and the new value is written back into the
            // agent's properties.
            if (_agent.ActionEvaluatorProperties.GlobalCoolTime < 0.2f)
            {
                _agent.ActionEvaluatorProperties.GlobalCoolTime = 0.2f;
            }

            _tmpActionCandidate = new List<PerformAction>(_actionsList.Count);
            // The 0.001 factor treats GlobalCoolTime as milliseconds: 500 gives a 0.5 second
            // interval.
            _actionCoolTime = _agent.ActionEvaluatorProperties.GlobalCoolTime * 0.001f;
        }

        public void Update()
        {
            _elapsedTime += Time.deltaTime;

            if (_elapsedTime >= _actionCoolTime)
            {
                // Subtracting instead of resetting keeps the leftover time, but only one selection
                // runs per frame however far behind it is.
                _elapsedTime -= _actionCoolTime;
                SelectAction();
            }

            // An idle agent is reevaluated every frame instead of waiting for the interval.
            if (_agent.performAction == null)
            {
                SelectAction();
            }
        }

        public void DoneAction()
        {            
            if (_agent.performAction != null)
            {
                // Clears any termination request before the finished action's cool timer starts.
                _agent.performAction.reserveTerminate = false;
                _agent.performAction.StartCoolTimer();
            }

            if (_nextAction != null)
            {
                // The waiting action becomes current, and canStartAction is raised so the agent
                // starts it.
                _agent.performAction = _nextAction;
                _agent.canStartAction = true;
                _nextAction = null;
            }
            else
            {
                _agent.performAction = null;
            }           
        }

        private void SelectAction()
        {
            if (_nextAction != null)
            {
                return;
            }

            _tmpActionCandidate.Clear();
            // All actions share one roll in 0..999 per pass. An action qualifies when the roll is
            // at most its ExecutionProbability, so 500 passes 501 of 1000 rolls.
            var random = Random.Range(0, 1000);
            for (int i = 0; i < _actionsList.Count; i++)
            {
                if (_actionsList[i].performCondition != null && _actionsList[i].performCondition.Check(_agent) && _actionsList[i].checkCoolTime == false && _actionsList[i].checkPeriodTime == false)
                {
                    // The period timer starts for every action whose checks passed, even if the
                    // roll then rejects it.
                    _actionsList[i].StartPeriodTimer();
                    if (random <= _actionsList[i].ExecutionProbability)
                    {
                        _tmpActionCandidate.Add(_actionsList[i]);
                    }
                }
            }

            if (_tmpActionCandidate.Count > 0)
            {
                int index = -1;
                int priority = int.MinValue;
                for (int i = 0; i < _tmpActionCandidate.Count; i++)
                {
                    // Strict comparison keeps the earliest candidate on ties, which follows the
                    // order attack, dodge, skill, spawn.
                    if (_tmpActionCandidate[i].Priority > priority)
                    {
                        index = i;
                        priority = _tmpActionCandidate[i].Priority;
                    }
                }

                if (_agent.performAction != null)
                {
                    // Only a strictly higher priority preempts; an equal or lower candidate is
                    // dropped until a later pass.
                    if (_agent.performAction.Priority < _tmpActionCandidate[index].Priority)
                    {
                        _nextAction = _tmpActionCandidate[index];
                        _agent.performAction.reserveTerminate = true;
                    }
                }
                else
                {
                    _agent.performAction = _tmpActionCandidate[index];
                    _agent.canStartAction = true;
                }

            }
        }
    }
}
