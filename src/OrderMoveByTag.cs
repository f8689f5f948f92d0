/*
 * Sends tagged AI units along a forced move path. Each unit whose agent reports
 * HasPerformMove2PointAttack gets the path and movement type, then a full re-initialisation with
 * eEveryThing. Null units, null agents and agents reporting false are skipped.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using TELRATO.AI;

namespace TELRATO
{
    [Category("★ TELRATO GamePlay")]
    public class OrderMoveByTag : ActionTask
    {
        public BBParameter<string> UnitTag;
        public BBParameter<PatrolPointAttribution> _patrolGroup;
        public BBParameter<EForcedMoveEventType> _ePatrolEventType;

        protected override void OnExecute()
        {
            var listUnit = UnitManager.instance.GetUnitTagUnitList(UnitTag.value);
            Unit unit = null;
            for (int i = 0, cnt = listUnit.Count; i < cnt; ++i)
            {
                unit = listUnit[i];
                if (unit == null || unit.agent == null || unit.agent.HasPerformMove2PointAttack() == false)
                {
                    continue;
                }

                unit.agent.ForcedMovePath = _patrolGroup.value;
                unit.agent.MovementType = _ePatrolEventType.value;
                unit.agent.RequireNewInitialize(EReInitiateType.eEveryThing);
            }

            EndAction();
        }
    }
}
