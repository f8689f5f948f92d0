using UnityEngine;

namespace TELRATO
{
	/// <summary>
	/// [TELRATO] 스테이지 점수에 해당 점수 추가하기 액션 노드
	/// </summary>
	[ParadoxNotion.Design.Category("★ TELRATO Generic")]
	public class AddStateScore : NodeCanvas.Framework.ActionTask
	{
		public NodeCanvas.Framework.BBParameter<int>			_addScore;

		protected override void OnExecute() 
		{
			// The value is added as given, so a negative parameter lowers the stage score.
			GameManager.instance._iScore += _addScore.value;
			EndAction();
		}
	}
}
