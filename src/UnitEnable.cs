/*
 * Enables the Unit on a blackboard object or, when the object itself has none, every Unit found
 * beneath it, then ends at once.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace TELRATO
{
	[Category("★ TELRATO GamePlay")]
	public class UnitEnable : ActionTask {

		public BBParameter<GameObject> _unitObject;

		protected override void OnExecute() {

			Unit unit	=	_unitObject.value.GetComponent<Unit>();
			if( unit != null )
			{
				unit.EnableUnit();
			}
			else
			{
				// With Unity's default arguments, Units on inactive child objects are not returned
				// and stay as they are.
				Unit[] units	=	_unitObject.value.GetComponentsInChildren<Unit>();
				for( int i = 0; i < units.Length; i++ )
				{
					units[i].EnableUnit();
				}
			}
			EndAction();
		}
	}
}
