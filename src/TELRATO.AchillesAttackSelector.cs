/*
 * Picks the agent's next PvP attack pattern and then ends at once. It first resets the attack type
 * to none, then reads two weights from a PerformAchillesAttackSelector on the same object. It
 * draws a weighted random choice between Cuban eight and patrol attack, and ends with no change if
 * that component is missing.
 */
using TELRATO.AI;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace TELRATO
{
    // ///////////////////////////////////////////////
    // AchillesAttackSelector
    // ///////////////////////////////////////////////

    [Category("★ TELRATO AI Actions")]
    public class AchillesAttackSelector : ActionTask<AIAgent>
    {
        private PerformAchillesAttackSelector _perform;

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

            // 공격할 패턴을 정한다.
            int cuban = _perform._randomPoint_CubanEightAttack;
            int patrol = _perform._randomPoint_PatrolAttack;
            int max = cuban + patrol;

            // The int Random.Range excludes max, so with weights 3 and 1 the draws 0 to 2 give
            // Cuban and 3 gives Patrol; if both weights are 0, it returns 0 and Patrol is chosen.
            int mode = Random.Range(0, max);
            if (mode < cuban)
            {
                agent.PvPAttackType = AI.PerformAttack.EPvPAttackType.eCubanAttack;
            }
            else
            {
                agent.PvPAttackType = AI.PerformAttack.EPvPAttackType.ePatrolAttack;
            }

            EndAction();
        }
    }

}
