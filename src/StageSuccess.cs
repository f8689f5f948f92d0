using UnityEngine;

namespace TELRATO
{
	/// <summary>
	/// [TELRATO] 스테이지 성공 액션 노드
	/// </summary>
	[ParadoxNotion.Design.Category("★ TELRATO ObjectiveManagement")]
	public class StageSuccess : NodeCanvas.Framework.ActionTask
	{
		protected override void OnExecute() 
		{
			// CampaignManager must exist here as well.
			Singleton<CampaignManager>.instance.StageEnd(true);
			EndAction();
		}		
	}
}
