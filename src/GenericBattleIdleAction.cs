/*
 * An idle placeholder that only forwards to the base hooks; since it never calls EndAction, it
 * runs until the graph stops it.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
    [Category("★ TELRATO AI Actions")]
    public class GenericBattleIdleAction : ActionTask<AIAgent>
    {

        public GenericBattleIdleAction()
        {
        }

        protected override void OnExecute()
        {
            base.OnExecute();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
        }
        protected override void OnStop()
        {
            if (agent != null)
            {
            }

            base.OnStop();
        }

    }
}
