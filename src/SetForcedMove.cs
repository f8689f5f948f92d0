/*
 * Assigns a forced move path to one AI agent when a path is given. It then rebuilds the agent with
 * eBuildOnly and restarts its patrol from index 0.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
    [Category("★ TELRATO GamePlay")]
    public class SetForcedMove : ActionTask
    {
        public BBParameter<AIAgent> _unitObj;
        public BBParameter<PatrolPointAttribution> _forcedMove;

        protected override void OnExecute()
        {
            if (_unitObj.value != null)
            {
                var agent = _unitObj.value;
                if (agent != null)
                {
                    if (_forcedMove.value != null  )
                    {
                        agent.ForcedMovePath = _forcedMove.value;
                    }

                    // The rebuild and index reset run even when no path was given.
                    agent.RequireNewInitialize(EReInitiateType.eBuildOnly);
                    agent.CurrentPatrolIndex = 0;
                }
            }

            EndAction();
        }
    }
}
