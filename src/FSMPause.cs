/*
 * Pauses the AIAgent taken from the blackboard and ends; a null agent is ignored.
 */
using UnityEngine;

namespace TELRATO
{
	/// <summary>
	/// [TELRATO] FSM 일시정지 액션 노드
	/// </summary>
	[ParadoxNotion.Design.Category("★ TELRATO Generic"), ParadoxNotion.Design.Description("FSM 일시정지")]
	public class FSMPause : NodeCanvas.Framework.ActionTask
	{
		public NodeCanvas.Framework.BBParameter<AIAgent> 		_agent;

		protected override void OnExecute() 
		{
			// This local hides the task's own agent property, so the blackboard value is what gets
			// paused.
			AIAgent agent = _agent.value;
			if(agent != null)
			{
				agent.Pause();
			}
			
			EndAction();
		}
	}
}
