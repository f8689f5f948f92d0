using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
    [Category("★ TELRATO AI Actions")]
    public class DefaultDeathMotion : ActionTask<AIAgent>
    {
        protected override void OnExecute()
        {
            base.OnExecute();

            // Weapons and movement are reset before ending. OnStop then hands the agent to
            // AIAgentMgr.
            agent.ResetWeapon();
            agent.ResetMovement();

            EndAction();
        }

        protected override void OnStop()
        {
            base.OnStop();

            if (agent != null)
            {
                // 서순 중요 : OnStop에서 호출하고  DoneAction을 부르던가 DoneAction 먼저 불러 주던가 아니면 OnStop을 부르기전에 DoneAction을 호출해줘야 한다.
                Singleton<AIAgentMgr>.instance.AddDeathAgent(agent);
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
        }
    }
}
