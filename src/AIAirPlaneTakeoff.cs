/*
 * Starts the fixed-wing takeoff sequence for one blackboard target and for every unit the
 * UnitManager lists under a tag, then finishes at once without waiting for any takeoff to
 * complete. For each object, TakeOff looks up its TakeoffMovement and PerformTakeoff components,
 * copies the node's warm-up, acceleration time, height, distance and effect settings into
 * PerformTakeoff, and only then calls StartTakeoff.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
	/// <summary>
	/// [TELRATO] 고정익 이륙 액션 노드
	/// </summary>
	[ParadoxNotion.Design.Category("★ TELRATO StagePresentation")]
	public class AIAirPlaneTakeoff : NodeCanvas.Framework.ActionTask
	{
		public NodeCanvas.Framework.BBParameter<string>			UnitTag;
    	public NodeCanvas.Framework.BBParameter<GameObject>		_target;
		public NodeCanvas.Framework.BBParameter<float>			WarmUpTimeToTakeOff;
		public NodeCanvas.Framework.BBParameter<GameObject>		WarmUpFxToTakeOff_Prefab;
		public NodeCanvas.Framework.BBParameter<float>			TakeOffAccelerationTime;
		public NodeCanvas.Framework.BBParameter<float>			TakeOffHeight;
		public NodeCanvas.Framework.BBParameter<float>			TakeOffDistance;
		public NodeCanvas.Framework.BBParameter<GameObject>		TakeOffAccelerationFx_Prefab;
    	
    	/// <summary>
    	/// Overwritten on every TakeOff call; they hold the last object handled and carry nothing
    	/// from one object to the next.
    	/// </summary>
    	private TakeoffMovement _takeoffMovement;
		private PerformTakeoff _performTakeoff;
		
		protected override void OnExecute() 
		{
			if(_target.value != null)
			{
				TakeOff(_target.value);
			}
			
			// An object that is both _target and tagged goes through TakeOff twice.
			List<Unit> units = Singleton<UnitManager>.instance.GetUnitTagUnitList(UnitTag.value);
			for(int iIndex = 0; iIndex < units.Count; ++iIndex)
			{
				TakeOff(units[iIndex].gameObject);
			}
			
			EndAction();
		}
		
		void TakeOff(GameObject go)
		{
			_takeoffMovement 		= go.GetComponent<TakeoffMovement>();
			_performTakeoff 		= go.GetComponent<PerformTakeoff>();
				
			if(_takeoffMovement == null || _performTakeoff == null) 	return;
			// Objects set up for any other takeoff type, such as Helicopter, are left untouched.
			if(_performTakeoff._takeoffType != ETakeoffType.Aircraft)	return;
			
			_performTakeoff.WarmUpTimeToTakeOff = WarmUpTimeToTakeOff.value;
			_performTakeoff.WarmUpFxToTakeOff_Prefab = WarmUpFxToTakeOff_Prefab.value;
			_performTakeoff.TakeOffTime = TakeOffAccelerationTime.value;
			_performTakeoff.TakeOffHeight = TakeOffHeight.value;
			_performTakeoff.TakeOffDistance = TakeOffDistance.value;
			_performTakeoff.TakeOffAccelerationFx_Prefab = TakeOffAccelerationFx_Prefab.value;

			_takeoffMovement.StartTakeoff();
		}
	}
}
