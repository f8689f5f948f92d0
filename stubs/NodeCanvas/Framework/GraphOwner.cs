// Stand-in for NodeCanvas's graph owners (NodeCanvas.Framework): a component that starts, pauses and stops its graph. No graph assets exist here, so it keeps the state only.
using UnityEngine;

namespace NodeCanvas.Framework
{
    public abstract class GraphOwner : MonoBehaviour
    {
        public enum EnableAction
        {
            EnableBehaviour,
            DoNothing
        }

        public EnableAction enableAction = EnableAction.EnableBehaviour;

        public IBlackboard blackboard { get; set; }

        public bool isRunning { get; private set; }

        public bool isPaused { get; private set; }

        /// Starts the graph, or resumes it when paused.
        public void StartBehaviour()
        {
            isRunning = true;
            isPaused = false;
        }

        public void StopBehaviour()
        {
            isRunning = false;
            isPaused = false;
        }

        public void PauseBehaviour()
        {
            if (isRunning)
            {
                isPaused = true;
            }
        }

        protected void OnEnable()
        {
            if (enableAction == EnableAction.EnableBehaviour)
            {
                StartBehaviour();
            }
        }

        protected void OnDisable()
        {
            StopBehaviour();
        }
    }
}
