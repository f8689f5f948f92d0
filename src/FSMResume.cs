/*
 * Resumes the AIAgent taken from the blackboard and ends; a null agent is ignored.
 */
using UnityEngine;

namespace TELRATO
{
	/// <summary>
	/// [TELRATO] FSM 재개 액션 노드
	/// </summary>
	[ParadoxNotion.Design.Category("★ TELRATO Generic"), ParadoxNotion.Design.Description("FSM 일시정지")]
	public class FSMResume : NodeCanvas.Framework.ActionTask
	{
		public NodeCanvas.Framework.BBParameter<AIAgent> 		_agent;
		
		protected override void OnExecute() 
		{
			// This local hides the task's own agent property, so the blackboard value is what gets
			// resumed.
			AIAgent agent = _agent.value;
			if(agent != null)
			{
				agent.Resume();
			}
			
			EndAction();
		}
	}
}
