/*
 * Adds cooldown displays to InGameUI.coolTimeUI. CoolTimeTrigerData bundles a target object with
 * its end time, fill type and guide flag. UICoolTimeOn passes each entry's fields to
 * AddCoolTimeObject in list order, then finishes.
 */
using System.Collections.Generic;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using TELRATO.UI;

namespace TELRATO
{
	public class CoolTimeTrigerData
    {
		public GameObject targetObject;
		public float endTime;
		public bool fillType;
		public bool onGuide;
    }

	[Category("★ TELRATO GamePlay")]
	public class UICoolTimeOn : ActionTask {
		public BBParameter<List<CoolTimeTrigerData>> _targetGameObject;
		protected override void OnExecute(){
			for(int i = 0; i < _targetGameObject.value.Count; ++i)
            {
				InGameUI.coolTimeUI.AddCoolTimeObject(_targetGameObject.value[i].targetObject, _targetGameObject.value[i].endTime, _targetGameObject.value[i].fillType, _targetGameObject.value[i].onGuide);
			}
			EndAction();
		}
    }
}
