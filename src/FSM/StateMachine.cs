/*
 * Runs a set of State nodes: keyed states, one of which is current at a time, plus concurrent
 * states entered, updated and exited with the machine. Update runs every concurrent state each
 * call. It checks the current state's conditions only once accumulated time passes updateInterval.
 * It then runs the current state's actions, unless a condition has just moved the machine.
 * Transition exits the current state and enters the target, and Pause stops only Update.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO.FSM
{
    public class StateMachine
    {
        private Dictionary<long, State> _stats = new Dictionary<long, State>();
        private List<State> _concurrentStats = new List<State>();
        private State _curState;
        /// <summary>
        /// Seconds between condition checks on the current state; actions still update every call.
        /// </summary>
        private float _updateInterval = 0.2f;
        private float _intervalCounter = 0.0f;
        private long _startState;
        private bool _isPause = false;

        public long startState
        {
            get { return _startState; }
            set { _startState = value; }
        }

        public float updateInterval
        {
            get { return _updateInterval; }
            set { _updateInterval = value; }
        }
        public State CurrentState
        {
            get { return _curState; }
        }

        public List<State> ConCurrentStates
        {
            get
            {
                return _concurrentStats;
            }
        }

        public void AddState(State state)
        {
            // A repeated Id throws in Dictionary.Add.
            _stats.Add(state.Id, state);
        }

        public void AddConcurrentState(State state)
        {
            _concurrentStats.Add(state);
        }

        public State FindState(long id)
        {
            if (_stats.ContainsKey(id) == true)
            {
                return _stats[id];
            }
            return null;
        }

        public void Pause()
        {
            _isPause = true;
        }

        public void Resume()
        {
            _isPause = false;
        }

        /// <summary>
        /// Concurrent states are entered first. If startState isn't in the table, the earlier
        /// current state, if any, is entered again.
        /// </summary>
        public void OnEnter()
        {
            _intervalCounter = 0.0f;
            for (int i = 0; i < _concurrentStats.Count; ++i)
            {
                _concurrentStats[i].OnEnter();
            }

            if (_stats.ContainsKey(_startState) == true)
            {
                _curState = _stats[_startState];
            }
            if (_curState != null)
                _curState.OnEnter();
        }

        public void OnExit()
        {
            for (int i = 0; i < _concurrentStats.Count; ++i)
            {
                _concurrentStats[i].OnExit();
            }
            if (_curState != null)
                _curState.OnExit();
        }

        public void Update()
        {
            if (_isPause == true)
                return;

            for (int i = 0; i < _concurrentStats.Count; ++i)
            {
                _concurrentStats[i].OnUpdate();
            }

            if (_curState != null)
            {
                _intervalCounter += Time.deltaTime;
                bool bCheckCondition = true;
                // The comparison is strict: with steady 0.03 s frames, the counter passes 0.2 on
                // the seventh frame (0.21), then restarts from 0.
                if (_intervalCounter > _updateInterval)
                {
                    _intervalCounter = 0.0f;
                    // False means a condition already ran Transition, so the new state waits until
                    // the next Update to run actions.
                    bCheckCondition = _curState.CheckCondition();
                }
                if (bCheckCondition == true)
                {
                    _curState.OnUpdate();
                }
            }
        }

        /// <summary>
        /// An unknown id is ignored and the current state keeps running. Passing the current id
        /// exits and re-enters that state, which restarts its actions.
        /// </summary>
        public void Transition(long stateId)
        {
            if (_stats.ContainsKey(stateId) == true)
            {
                if (_curState != null)
                {
                    _curState.OnExit();
                }
                if (_stats[stateId] != _curState)
                {
                    _curState = _stats[stateId];
                }
                _curState.OnEnter();
            }
        }
    }
}
