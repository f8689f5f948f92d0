/*
 * Stays active as an action task and, on every update, asks the agent to run its action
 * evaluation; it never calls EndAction itself.
 */
using UnityEngine;
namespace TELRATO.FSM;

public class ActionEvaluator : ActionTask<AIAgent>
{
    public ActionEvaluator()
    {
    }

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
