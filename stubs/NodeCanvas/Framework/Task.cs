// Stand-in for NodeCanvas's tasks (NodeCanvas.Framework): Task, ActionTask(<T>), ConditionTask(<T>), Status. A task runs when a caller executes it: ExecuteAction/UpdateAction, CheckCondition.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace NodeCanvas.Framework
{
    public enum Status
    {
        Failure = 0,
        Success = 1,
        Running = 2,
        Resting = 3
    }

    public abstract class Task
    {
        private Component _agent;
        private IBlackboard _blackboard;
        private bool _initDone;

        /// Parameters left unset by the task's own field initializers start as empty parameters,
        /// as they would after being loaded with the graph.
        protected Task()
        {
            foreach (FieldInfo parameterField in ParameterFields())
            {
                if (parameterField.GetValue(this) == null)
                {
                    parameterField.SetValue(this, Activator.CreateInstance(parameterField.FieldType));
                }
            }
        }

        public Component agent
        {
            get { return _agent; }
        }

        /// Setting it binds every parameter of the task to it.
        public IBlackboard blackboard
        {
            get { return _blackboard; }
            set
            {
                _blackboard = value;
                foreach (FieldInfo parameterField in ParameterFields())
                {
                    BBParameter parameter = parameterField.GetValue(this) as BBParameter;
                    if (parameter != null)
                    {
                        parameter.bb = value;
                    }
                }
            }
        }

        internal virtual Type agentType
        {
            get { return typeof(Component); }
        }

        protected virtual string info
        {
            get { return GetType().Name; }
        }

        /// A returned text is an init error: the task then fails without running.
        protected virtual string OnInit()
        {
            return null;
        }

        /// Takes the agent (the component of the task's agent type on the given agent's object)
        /// and the blackboard, then runs OnInit the first time and again after the agent changes.
        internal bool Set(Component newAgent, IBlackboard newBlackboard)
        {
            Component resolved = null;
            if (newAgent != null)
            {
                if (agentType.IsInstanceOfType(newAgent))
                {
                    resolved = newAgent;
                }
                else
                {
                    resolved = newAgent.GetComponent(agentType);
                }
            }

            if (!ReferenceEquals(resolved, _agent))
            {
                _initDone = false;
            }
            _agent = resolved;
            blackboard = newBlackboard;

            if (resolved == null)
            {
                LogError(string.Format("{0}: no {1} on the agent", info, agentType.Name));
                return false;
            }

            if (!_initDone)
            {
                string error = OnInit();
                if (error != null)
                {
                    LogError(string.Format("{0}: {1}", info, error));
                    return false;
                }
                _initDone = true;
            }
            return true;
        }

        private static void LogError(string message)
        {
            Debug.LogError(message);
        }

        private IEnumerable<FieldInfo> ParameterFields()
        {
            for (Type type = GetType(); type != null && type != typeof(Task); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(BBParameter).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract)
                    {
                        yield return field;
                    }
                }
            }
        }
    }

    public abstract class ActionTask : Task
    {
        private Status _status = Status.Resting;
        private bool _paused;

        public bool isRunning { get; private set; }

        /// Starts the action on the agent: OnInit (first time), then OnExecute. Called again while
        /// the action runs, it is one update (see UpdateAction). Returns Running until EndAction.
        public Status ExecuteAction(Component agent, IBlackboard blackboard)
        {
            if (isRunning)
            {
                return UpdateAction();
            }
            if (!Set(agent, blackboard))
            {
                _status = Status.Failure;
                return _status;
            }
            isRunning = true;
            _paused = false;
            _status = Status.Running;
            OnExecute();
            return isRunning ? Status.Running : _status;
        }

        /// One update of a running action (a paused one resumes): OnUpdate once.
        public Status UpdateAction()
        {
            if (!isRunning)
            {
                return _status;
            }
            _paused = false;
            OnUpdate();
            return isRunning ? Status.Running : _status;
        }

        public void PauseAction()
        {
            if (isRunning && !_paused)
            {
                _paused = true;
                OnPause();
            }
        }

        /// Interrupts a running action: OnStop, and it rests.
        public void StopAction()
        {
            if (isRunning)
            {
                isRunning = false;
                _paused = false;
                _status = Status.Resting;
                OnStop();
            }
        }

        protected void EndAction()
        {
            EndAction(true);
        }

        /// Ends the action at once: it stops running and OnStop is called.
        protected void EndAction(bool success)
        {
            if (!isRunning)
            {
                return;
            }
            isRunning = false;
            _paused = false;
            _status = success ? Status.Success : Status.Failure;
            OnStop();
        }

        protected virtual void OnExecute() { }
        protected virtual void OnUpdate() { }
        protected virtual void OnStop() { }
        protected virtual void OnPause() { }

        /// Editor drawing hook; nothing calls it here.
        protected virtual void OnDebugUpdate() { }
    }

    public abstract class ActionTask<T> : ActionTask where T : class
    {
        public new T agent
        {
            get { return base.agent as T; }
        }

        internal override Type agentType
        {
            get { return typeof(T); }
        }
    }

    public abstract class ConditionTask : Task
    {
        /// OnInit (first time), then OnCheck.
        public bool CheckCondition(Component agent, IBlackboard blackboard)
        {
            if (!Set(agent, blackboard))
            {
                return false;
            }
            return OnCheck();
        }

        protected virtual bool OnCheck()
        {
            return true;
        }
    }

    public abstract class ConditionTask<T> : ConditionTask where T : class
    {
        public new T agent
        {
            get { return base.agent as T; }
        }

        internal override Type agentType
        {
            get { return typeof(T); }
        }
    }
}
