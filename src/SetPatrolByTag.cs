/*
 * Applies one patrol path and move type to every tagged unit that has an agent. The patrol
 * properties and each attack property get the path and type. The agent is then rebuilt with
 * eBuildOnly and its patrol index reset to 0. The path is written as given, including null.
 */
using System.Collections.Generic;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
    [Category("★ TELRATO GamePlay")]
    public class SetPatrolByTag : ActionTask
    {
        public BBParameter<string>                      UnitTag;
        public  BBParameter<PatrolPointAttribution>     _patrolGroup;
        public BBParameter<EAIMoveType>                 _EAIMoveType;

        protected override void OnExecute()
        {
            List<Unit> listUnit = UnitManager.instance.GetUnitTagUnitList(UnitTag.value);
            Unit unit = null;
            for ( int i = 0; i < listUnit.Count; ++i )
            {
                unit = listUnit[ i ];
                if( unit != null && unit.agent != null  )
                {
                    unit.agent.PerformPatrolProperties.PatrolPath = _patrolGroup.value;
                    unit.agent.PerformPatrolProperties.PatrolType = _EAIMoveType.value;

                    int nAttackCnt = unit.agent.PerformAttackProperties.Length;

                    TELRATO.AI.PerformAttackProp prop = null;
                    // Attack moves take the patrol path too, so attacks use the same route as
                    // patrolling.
                    for( int iIndex = 0; iIndex < nAttackCnt; ++iIndex )
                    {
                        prop = unit.agent.PerformAttackProperties[ iIndex ];
                        prop.MovePath = _patrolGroup.value;
                        prop.MoveType = _EAIMoveType.value;
                    }
                    // Rebuild and reset come after all fields are written, once per unit.
                    unit.agent.RequireNewInitialize(EReInitiateType.eBuildOnly);
                    unit.agent.CurrentPatrolIndex = 0;
                }
            }

            EndAction();
        }
    }
}
