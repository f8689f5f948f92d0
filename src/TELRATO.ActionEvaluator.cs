/*
 * Does its work only in update: each tick it calls the agent's UpdateActionEvaluator, and it never
 * ends itself.
 */
using TELRATO.AI;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace TELRATO
{
    [Category("★ TELRATO AI Actions")]
    public class ActionEvaluator : ActionTask<AIAgent>
    {
        protected override void OnExecute()
        {
            base.OnExecute();
        }

        protected override void OnStop()
        {
            base.OnStop();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            agent.UpdateActionEvaluator();
        }
    }

}
