/*
 * Resets patrol state and ends at once: it marks the patrol as not complete and clears the forced
 * move's reinit request; the other hooks only call the base.
 */
using TELRATO.AI;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace TELRATO
{
    [Category("★ TELRATO AI Actions")]
    public class BuildPatrolPoint : ActionTask<AIAgent>
    {
        protected override void OnExecute()
        {
            base.OnExecute();
            agent.isCompletePatrol = false;
            agent.forcedMoveInfo.requireNewInit = false;
            this.EndAction();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
        }

        protected override void OnStop()
        {
            base.OnStop();
        }
    }

}
