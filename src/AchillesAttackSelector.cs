/*
 * Picks the agent's PvP attack type by a weighted random draw between the Cuban eight attack and
 * the patrol attack, using point weights from the agent's PerformAchillesAttackSelector, then ends
 * at once.
 */
using TELRATO.AI;
namespace TELRATO.FSM;

public class AchillesAttackSelector : ActionTask<AIAgent>
{
    private PerformAchillesAttackSelector _perform;

    public AchillesAttackSelector()
    {
    }

    protected override void OnExecute()
    {
        base.OnExecute();

        agent.PvPAttackType = AI.PerformAttack.EPvPAttackType.eNone;

        _perform = agent.GetComponent<PerformAchillesAttackSelector>();
        if (_perform == null)
        {
            EndAction();
            return;
        }

        int ratioTotal = _perform._randomPoint_CubanEightAttack + _perform._randomPoint_PatrolAttack;
        // Unity's integer Random.Range excludes the maximum, so weights 30 and 70 give a draw of
        // 0..99 and the Cuban eight wins on 0..29; when both weights are 0 the draw is 0, so the
        // patrol attack is chosen.
        int randomRatio = UnityEngine.Random.Range(0, ratioTotal);

        if (randomRatio < _perform._randomPoint_CubanEightAttack)
            agent.PvPAttackType = AI.PerformAttack.EPvPAttackType.eCubanAttack;
        else
            agent.PvPAttackType = AI.PerformAttack.EPvPAttackType.ePatrolAttack;

        EndAction();
    }
}
