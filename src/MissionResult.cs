/*
 * Forwards a mission index, result count and timer name unchanged to
 * CampaignManager.SetMissionResult when that singleton instance exists, then ends.
 */
using UnityEngine;

namespace TELRATO
{
	[ParadoxNotion.Design.Category("★ TELRATO ObjectiveManagement")]
	public class MissionResult : NodeCanvas.Framework.ActionTask
	{
		public NodeCanvas.Framework.BBParameter<int>				_index;
		public NodeCanvas.Framework.BBParameter<int>				_resultCount;
		public NodeCanvas.Framework.BBParameter<string>				_timerName;
		
		protected override void OnExecute() 
		{
			if(Singleton<CampaignManager>.instance != null)
			{
				Singleton<CampaignManager>.instance.SetMissionResult(_index.value, _resultCount.value, _timerName.value);
			}

			EndAction();
		}		
	}
}
