/*
 * Points one AI agent's patrol and each of its attack-property moves at the same path and move
 * type. It then rebuilds the agent with eBuildOnly and restarts its patrol at index 0.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
    [Category("★ TELRATO GamePlay")]
    public class SetPatrol : ActionTask
    {
        public BBParameter<AIAgent>                     _unitObj;
        public  BBParameter<PatrolPointAttribution>     _patrolGroup;
        public BBParameter<EAIMoveType>                 _patrolType;

        protected override void OnExecute()
        {
            if (_unitObj.value != null)
            {
                var agent = _unitObj.value;
                if (agent != null)
                {
                    //patrol
                    if (_patrolGroup.value != null && _patrolType != null )
                    {
                        agent.PerformPatrolProperties.PatrolPath =      _patrolGroup.value;
                        agent.PerformPatrolProperties.PatrolType =      _patrolType.value;

                        // The path and type are applied only when a group is given. The other half
                        // of the check tests the _patrolType parameter object, not its value.
                        int nAttackCnt = agent.PerformAttackProperties.Length;

                        TELRATO.AI.PerformAttackProp prop = null;
                        // PerformAttackProp is a reference type, so writing through prop changes
                        // the agent's own entries and every attack moves along the patrol path.
                        for( int i = 0; i < nAttackCnt; ++i )
                        {
                            prop = agent.PerformAttackProperties[ i ];
                            prop.MovePath = _patrolGroup.value;
                            prop.MoveType = _patrolType.value;
                        }
                    }

                    // Runs whether or not a patrol group was applied.
                    agent.RequireNewInitialize(EReInitiateType.eBuildOnly);
                    agent.CurrentPatrolIndex = 0;
                }
            }

            EndAction();
        }
    }
}
