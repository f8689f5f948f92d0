/*
 * Moves to the campaign play scene behind the loading UI: the scene change is wrapped in a
 * callback handed to ShowEffect, and the node ends right after handing it over, not after the
 * scene loads.
 */
using UnityEngine;

namespace TELRATO
{
	/// <summary>
	/// 캠페인 플레이 씬으로 이동 액션 노드
	/// </summary>
	[ParadoxNotion.Design.Category("★ TELRATO StagePresentation")]
	public class CampaignPlay : NodeCanvas.Framework.ActionTask
	{
		protected override void OnExecute() 
		{
			System.Action postCampaignLoad = () => 
			{
				Singleton<IXRENIXSceneManager>.instance.ChangeScene(Scene.EType.CampaignPlay, true, Singleton<IXRENIXSceneManager>.instance._keepScene);
			};

			TSingleton<ContentsManager>.instance._loadingUI.ShowEffect( postCampaignLoad, true );
			EndAction();
		} 
	}
}
