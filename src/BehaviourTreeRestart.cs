/*
 * Restarts the behaviour tree on the node's own agent by stopping it and starting it again in the
 * same call.
 */
using UnityEngine;

namespace TELRATO
{
	/// <summary>
	/// [TELRATO] 비헤이비어트리 재시작 액션 노드
	/// </summary>
	[ParadoxNotion.Design.Category("★ TELRATO Generic"), ParadoxNotion.Design.Description("BehaviourTree 재시작")]
	public class BehaviourTreeRestart : NodeCanvas.Framework.ActionTask
	{

		protected override void OnExecute() 
		{
			NodeCanvas.BehaviourTrees.BehaviourTreeOwner behaviour = agent.gameObject.GetComponent<NodeCanvas.BehaviourTrees.BehaviourTreeOwner> ();
			if(behaviour != null)
			{
				// Stop comes first so StartBehaviour begins from a stopped tree rather than one
				// still running.
				behaviour.StopBehaviour();
				behaviour.StartBehaviour();
			}

			EndAction();
		}
	}
}
