/*
 * Disables the AIAgent component on the blackboard-supplied unit, if the unit has one, and then
 * finishes in the same frame.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
	[Category("★ TELRATO GamePlay")]
	public class AIOff : ActionTask {
		public BBParameter<GameObject> _unit;

		protected override void OnExecute(){
			AIAgent agent = _unit.value.GetComponent<AIAgent>();
			if(agent != null)
			{
				agent.enabled = false;
			}
			EndAction();
		}
    }
}
