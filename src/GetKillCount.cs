/*
 * Copies GameManager's current kill count into a blackboard int, then finishes at once.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
	[Category("★ TELRATO GamePlay")]
	public class GetKillCount : ActionTask {
		public BBParameter<int> _killCount;

		protected override void OnExecute(){
			_killCount.value = GameManager.instance._iKillCount;
			EndAction();
		}
    }
}
