using UnityEngine;

namespace TELRATO
{
	/// <summary>
	/// [TELRATO] 스테이지 실패 액션 노드
	/// </summary>
	[ParadoxNotion.Design.Category("★ TELRATO ObjectiveManagement")]
	public class StageFailure : NodeCanvas.Framework.ActionTask
	{
		protected override void OnExecute() 
		{
			// CampaignManager must exist; there is no null check, unlike MissionResult.
			Singleton<CampaignManager>.instance.StageEnd(false);
			EndAction();
		}		
	}
}
