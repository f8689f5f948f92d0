/*
 * Makes AI agents kill themselves: first all agents matching the tag through AIAgentMgr, then any
 * agents in the explicit list.
 */
using System.Collections.Generic;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
    [Category("★ TELRATO GamePlay")]
    public class Suicide : ActionTask
    {
        public BBParameter<string> UnitTag;

        public BBParameter<List<AIAgent>> _listUnit = new List<AIAgent>();

        protected override void OnExecute()
        {
            AIAgentMgr.instance.SuicideAgent(UnitTag.value);

            // The list defaults to empty, so the second call happens only when agents were
            // supplied.
            if(_listUnit.value.Count > 0)
                AIAgentMgr.instance.SuicideAgentList(_listUnit.value);

            EndAction();
        }
    }
}
