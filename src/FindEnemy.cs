using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
    /// <summary>
    /// Does nothing beyond the base task. It runs until the tree stops it.
    /// </summary>
    [Category("★ TELRATO AI Actions")]
    public class FindEnemy : ActionTask<AIAgent>
    {
        public FindEnemy()
        {

        }

        protected override void OnExecute()
        {
            base.OnExecute();
        }

        // Called once per frame while the action is active.
        protected override void OnUpdate()
        {
            base.OnUpdate();
        }

        // Called when the task is disabled.
        protected override void OnStop()
        {
            base.OnStop();
        }
    }
}
