/*
 * Exposes objective display settings to the graph editor: text index, number type, current and
 * maximum number, timer name and effect value. Running the node ends the action straight away.
 */
using UnityEngine;

namespace TELRATO
{
	/// <summary>
	/// [TELRATO] 오브젝트트 안내 출력 액션 노드
	/// </summary>
	[ParadoxNotion.Design.Category("★ TELRATO ObjectiveManagement")]
	public class DisplayObjectiveText : NodeCanvas.Framework.ActionTask
	{
		public NodeCanvas.Framework.BBParameter<int>				_index;
		public NodeCanvas.Framework.BBParameter<int>				_textIndex;
		public NodeCanvas.Framework.BBParameter<EMissionNumberType>	_missionNumberType;
		public NodeCanvas.Framework.BBParameter<int>				_number;
		public NodeCanvas.Framework.BBParameter<int>				_maxNumber;
		public NodeCanvas.Framework.BBParameter<string>				_timerName;
		public NodeCanvas.Framework.BBParameter<int>				_effValue;
		
		protected override void OnExecute() 
		{
			EndAction();
		}
	}
}
