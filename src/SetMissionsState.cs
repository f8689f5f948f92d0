/*
 * Forces the MissionManager's state to success or failure from _bSuccess, skipping the call when
 * no MissionManager exists, then ends.
 */
using UnityEngine;

namespace TELRATO
{
	[ParadoxNotion.Design.Category("★ TELRATO ObjectiveManagement")]
	public class SetMissionsState : NodeCanvas.Framework.ActionTask
	{
		public NodeCanvas.Framework.BBParameter<bool>				_bSuccess;
		
		protected override void OnExecute() 
		{
			if(Singleton<MissionManager>.IsExist())
			{
				Singleton<MissionManager>.instance.CompelState(_bSuccess.value);
			}
			EndAction();
		}
	}
}
