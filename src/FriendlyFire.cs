/*
 * Writes the blackboard flag into GameManager's stage friendly-fire option, then finishes. The
 * flag defaults to false.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
	[Category("★ TELRATO GamePlay")]
	public class FriendlyFire : ActionTask {
		public BBParameter<bool> _IsFriendlyFire = new BBParameter<bool>(false);

		protected override void OnExecute(){
			GameManager.instance._stageOption._isFriendlyFire = _IsFriendlyFire.value;
			EndAction();
		}
    }
}
