/*
 * Shows cut-scene dialogue text through the in-game dialog UI, then either ends at once or, when
 * _bWaitForActionFinish is set, keeps running until the UI reports the text finished.
 */
using UnityEngine;

namespace TELRATO
{
	/// <summary>
	/// [TELRATO] 대사 출력 액션 노드
	/// </summary>
	[ParadoxNotion.Design.Category("★ TELRATO ObjectiveManagement")]
	public class SetCutSceneText : NodeCanvas.Framework.ActionTask
	{
		public NodeCanvas.Framework.BBParameter<int>				_textID;
		public NodeCanvas.Framework.BBParameter<float>				_fSpeed;
		public NodeCanvas.Framework.BBParameter<float>				_fStopTime;
		public NodeCanvas.Framework.BBParameter<bool>				_bWaitForActionFinish;
		
		protected override void OnExecute() 
		{
			InGameUI.dialogUI.SetCutSceneText(_textID.value, _fSpeed.value, _fStopTime.value);
			
			if(!_bWaitForActionFinish.value)
			{
				EndAction();
			}
		}
		
		protected override void OnUpdate() 
		{
			// OnUpdate runs each frame while the action is still running; CheckCutSceneText
			// returning false ends it.
			if(!InGameUI.dialogUI.CheckCutSceneText())
			{
				EndAction();
			}
		}
	}
}
