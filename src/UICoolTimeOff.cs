/*
 * Removes each listed GameObject from the cooldown display in InGameUI.coolTimeUI, then finishes
 * in the same frame.
 */
using System.Collections.Generic;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using TELRATO.UI;

namespace TELRATO
{
	[Category("★ TELRATO GamePlay")]
	public class UICoolTimeOff : ActionTask {
		public BBParameter<List<GameObject>> _targetGameObject;
		protected override void OnExecute(){
			for(int i = 0; i < _targetGameObject.value.Count; ++i)
            {
				InGameUI.coolTimeUI.RemoveCoolTimeObject(_targetGameObject.value[i]);
			}
			EndAction();
		}
    }
}
