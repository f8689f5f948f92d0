/*
 * Disables the Unit component on one blackboard object, if it has one, and ends immediately.
 * Unlike UnitEnable, child objects are not searched.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace TELRATO
{
	[Category("★ TELRATO GamePlay")]
	public class UnitDisable : ActionTask {

		public BBParameter<GameObject> _unitObject;

		protected override void OnExecute() {
		
			

			Unit unit	=	_unitObject.value.GetComponent<Unit>() as Unit;
			if( unit != null )
			{
				unit.DisableUnit();
			}
			EndAction();
		}
	}
}
