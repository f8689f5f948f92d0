using System;
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// Behaviour on a ship's death state in its animator: tells the registered callbacks when
    /// the state is entered and left.
    /// </summary>
    public class NavalDeathState : StateMachineBehaviour
    {
        private List<Action<int, EAnimEventType>> _callback = new List<Action<int, EAnimEventType>>();

        /// <summary>
        /// A callback already registered is not added twice.
        /// </summary>
        public void RegisterEventCallback(Action<int, EAnimEventType> action)
        {
            if (action != null && !_callback.Contains(action))
            {
                _callback.Add(action);
            }
        }

        public void UnRegisterEventCallback(Action<int, EAnimEventType> action)
        {
            _callback.Remove(action);
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            SendEvent(layerIndex, EAnimEventType.eEnter);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            SendEvent(layerIndex, EAnimEventType.eExit);
        }

        private void SendEvent(int layerIndex, EAnimEventType eventType)
        {
            // A copy, so a callback may register another while the event is sent.
            List<Action<int, EAnimEventType>> list = new List<Action<int, EAnimEventType>>(_callback);
            for (int i = 0; i < list.Count; ++i)
            {
                list[i](layerIndex, eventType);
            }
        }
    }
}
