/*
 * Resets the agent's patrol-completed flag and clears forcedMoveInfo.requireNewInit, then ends in
 * the same call.
 */
using UnityEngine;
namespace TELRATO.FSM;

public class BuildPatrolPoint : ActionTask<AIAgent>
{
    public BuildPatrolPoint()
    {
    }

    protected override void OnExecute()
    {
        base.OnExecute();
        agent.isCompletePatrol = false;
        agent.forcedMoveInfo.requireNewInit = false;
        EndAction();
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
