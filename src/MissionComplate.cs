using UnityEngine;

namespace TELRATO
{
	/// <summary>
	/// [TELRATO] 미션 완료 시 출력되는 UI 팝업 액션 노드
	/// </summary>
	[ParadoxNotion.Design.Category("★ TELRATO ObjectiveManagement")]
	public class MissionComplate : NodeCanvas.Framework.ActionTask
	{
		public NodeCanvas.Framework.BBParameter<int>				_index;
		
		/// <summary>
		/// The index is not used; executing this node only finishes it.
		/// </summary>
		protected override void OnExecute() 
		{
			EndAction();
		}		
	}
}
