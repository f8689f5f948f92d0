/*
 * Base of all small tasks, built as a three-state machine. A task begins in Start, and its Start
 * method must move it to Update or Complete because ManualUpdate acts only in those two states.
 * Each ManualUpdate then calls Update while the task runs, or Complete once it has finished.
 * Complete runs the completion action a single time, while the separate destroy action runs on
 * every Destroy call.
 */
using UnityEngine;
using System;
namespace TELRATO.SmallTask
{
    public class Task
    {
        /// <summary>
        /// 테스크 상태
        /// </summary>
        protected enum EState
        {
            Start = 1,
            Update,
            Complete
        }

        protected EState _state;

        /// <summary>
        /// Set by SetData; tasks such as EMPTask read _receiver in Start.
        /// </summary>
        protected Unit _sender;
        protected Unit _receiver;

        protected Action _completeAction = null;
        protected Action _destroyAction = null;

        /// <summary>
        /// Becomes true after the completion action has run.
        /// </summary>
        public bool _IsComplete { get; protected set; }

        public Task()
        {
            _state = EState.Start;
            _IsComplete = false;
        }

        public virtual void SetData(Unit sender, Unit receiver)
        {
            _sender = sender;
            _receiver = receiver;
        }

        /// <summary>
        /// Task 클론
        /// </summary>
        public virtual Task Clone()
        {
            // The base clone is a fresh Task with no data, not a copy of this one.
            Task task = new Task();
            return task;
        }

        public void ManualUpdate()
        {
            switch(_state)
            {
                case EState.Update:
                    Update();
                    break;
                case EState.Complete:
                    // Complete is called on every later ManualUpdate, and its guard makes the
                    // repeats do nothing.
                    Complete();
                    break;
            }
        }

        /// <summary>
        /// Task Start
        /// </summary>
        public virtual void Start()
        {

        }

        /// <summary>
        /// Task Update
        /// </summary>
        protected virtual void Update()
        {
            // Without an override, a task in Update completes on the next ManualUpdate.
            _state = EState.Complete;
        }

        /// <summary>
        /// Task 완료
        /// </summary>
        protected virtual void Complete()
        {
            if (_IsComplete)
            {
                return;
            }

            if (_completeAction != null)
            {
                _completeAction();
            }
            _IsComplete = true;
        }

        public void Destroy()
        {
            // There is no guard here, so each Destroy call runs the action again.
            if (_destroyAction != null)
            {
                _destroyAction();
            }
        }


    }
}
