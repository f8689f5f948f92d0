/*
 * Two action nodes that start a NodeCanvas BehaviourTreeOwner, one on a blackboard-supplied
 * GameObject and one on the agent running the node; both end the action in the same call whether
 * or not an owner was found.
 */
using UnityEngine;

namespace TELRATO
{
	/// <summary>
	/// [TELRATO] 비헤이비어트리 시작 액션 노드
	/// </summary>
	[ParadoxNotion.Design.Category("★ TELRATO Generic"), ParadoxNotion.Design.Description("BehaviourTree 시작")]
	public class BehaviourTreeStart : NodeCanvas.Framework.ActionTask
	{
		public NodeCanvas.Framework.BBParameter<GameObject>			_gameObject = new NodeCanvas.Framework.BBParameter<GameObject>();

		protected override void OnExecute() 
		{
			// Only a BehaviourTreeOwner on the object itself is found, not one on its children.
			NodeCanvas.BehaviourTrees.BehaviourTreeOwner behaviour = _gameObject.value.GetComponent<NodeCanvas.BehaviourTrees.BehaviourTreeOwner> ();
			if(behaviour != null)
			{
				behaviour.StartBehaviour();
			}
			
			EndAction();
		}
	}
	
	/// <summary>
	/// [TELRATO] 비헤이비어트리 시작 액션 노드
	/// </summary>
	[ParadoxNotion.Design.Category("★ TELRATO Generic"), ParadoxNotion.Design.Description("BehaviourTree 시작 Self")]
	public class BehaviourTreeStartSelf : NodeCanvas.Framework.ActionTask
	{
		protected override void OnExecute() 
		{
			// Uses the agent's own GameObject, so no blackboard setup is needed.
			NodeCanvas.BehaviourTrees.BehaviourTreeOwner behaviour = agent.gameObject.GetComponent<NodeCanvas.BehaviourTrees.BehaviourTreeOwner> ();
			if(behaviour != null)
			{
				behaviour.StartBehaviour();
			}
			
			EndAction();
		}
	}
}
