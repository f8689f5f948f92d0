/*
 * Starts the rotary-wing takeoff for the blackboard target and for every unit under a tag, then
 * ends immediately. Each object's PerformTakeoff receives the warm-up time, warm-up effect, height
 * and time from the blackboard before its TakeoffMovement.StartTakeoff is called; objects lacking
 * either component or not typed Helicopter are skipped.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
	/// <summary>
	/// [TELRATO] 회전익 이륙 액션 노드
	/// </summary>
	[ParadoxNotion.Design.Category("★ TELRATO StagePresentation")]
	public class AIHelicopterTakeoff : NodeCanvas.Framework.ActionTask
	{
		public NodeCanvas.Framework.BBParameter<string>			UnitTag;
    	public NodeCanvas.Framework.BBParameter<GameObject>		_target;
		public NodeCanvas.Framework.BBParameter<float>			WarmUpTimeToTakeOff;
		public NodeCanvas.Framework.BBParameter<GameObject>		WarmUpFxToTakeOff_Prefab;
		
		public NodeCanvas.Framework.BBParameter<float>			TakeOffHeight;
		public NodeCanvas.Framework.BBParameter<float>			TakeOffTime;
		
    	private TakeoffMovement _takeoffMovement;
		private PerformTakeoff _performTakeoff;
		
		protected override void OnExecute() 
		{
			if(_target.value != null)
			{
				TakeOff(_target.value);
			}
			
			// A null or empty tag skips the UnitManager lookup, so the node can drive _target
			// alone.
			if(string.IsNullOrEmpty(UnitTag.value) == false)
			{
				List<Unit> units = Singleton<UnitManager>.instance.GetUnitTagUnitList(UnitTag.value);
				for(int iIndex = 0; iIndex < units.Count; ++iIndex)
				{
					TakeOff(units[iIndex].gameObject);
				}
			}

			EndAction();
		}
		
		void TakeOff(GameObject go)
		{
			_takeoffMovement 		= go.GetComponent<TakeoffMovement>();
			_performTakeoff 		= go.GetComponent<PerformTakeoff>();
				
			if(_takeoffMovement == null || _performTakeoff == null) 	return;
			if(_performTakeoff._takeoffType != ETakeoffType.Helicopter)	return;
			
			_performTakeoff.WarmUpTimeToTakeOff = WarmUpTimeToTakeOff.value;
			_performTakeoff.WarmUpFxToTakeOff_Prefab = WarmUpFxToTakeOff_Prefab.value;
			_performTakeoff.TakeOffHeight = TakeOffHeight.value;
			// Distance and the acceleration effect are not assigned here, so PerformTakeoff keeps
			// whatever values it already holds for them.
			_performTakeoff.TakeOffTime = TakeOffTime.value;

			_takeoffMovement.StartTakeoff();
		}
	}
}
