/*
 * Gives every AI unit with the given tag extra special targets and a special-target attack type.
 * Null units and units without an agent are skipped.
 */
using System.Collections.Generic;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using TELRATO.AI;

namespace TELRATO
{
    [Category("★ TELRATO GamePlay")]
    public class OrderAttackByTag : ActionTask
    {
        public BBParameter<string> UnitTag;
        public BBParameter< List<Unit> > _listSpecialTaget;
        public BBParameter<ESpecialTargetAttackType> _eSpecialTargetAttackType;

        protected override void OnExecute()
        {
            List<Unit> listUnit = UnitManager.instance.GetUnitTagUnitList(UnitTag.value);
            for ( int i = 0; i < listUnit.Count; i++ )
            {
                if( listUnit[i] == null )
                    continue;
                
                if( listUnit[i].agent == null )
                    continue;

                // Targets are appended, not replaced. A new array sized old length plus list
                // length is made, the old entries are copied to the front and the new ones follow.
                // Example: 2 existing and 3 new make 5 slots, with the new ones at 2, 3 and 4.
                // Duplicates are kept.
                if( _listSpecialTaget.value.Count > 0 )
                {
                    UnitBase[] targetArray = listUnit[i].agent.AiBehaviourProperty.SpecialTarget;

                    int nTargetCount = targetArray.Length + _listSpecialTaget.value.Count;

                    listUnit[i].agent.AiBehaviourProperty.SpecialTarget = new UnitBase[ nTargetCount ];

                    for ( int j = 0; j < targetArray.Length; j++  )
                    {
                        listUnit[i].agent.AiBehaviourProperty.SpecialTarget[ j ] = targetArray[ j ];
                    }

                    for ( int j = 0; j < _listSpecialTaget.value.Count; j++ )
                    {
                        listUnit[i].agent.AiBehaviourProperty.SpecialTarget[ targetArray.Length + j ] = _listSpecialTaget.value[ j ];
                    }
                }

                // Set for every agent reached, even when no targets were added.
                listUnit[i].agent.AiBehaviourProperty.SpecialTargetAttackType = _eSpecialTargetAttackType.value;
            }

            EndAction();
        }
    }
}
