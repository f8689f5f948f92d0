/*
 * Two action nodes that stop the BehaviourTreeOwner on either a blackboard GameObject or the
 * agent's own GameObject, each ending immediately.
 */
using UnityEngine;

namespace TELRATO
{
	/// <summary>
	/// [TELRATO] 비헤이비어트리 정지 액션 노드
	/// </summary>
	[ParadoxNotion.Design.Category("★ TELRATO Generic"), ParadoxNotion.Design.Description("BehaviourTree 정지")]
	public class BehaviourTreeStop : NodeCanvas.Framework.ActionTask
	{
		public NodeCanvas.Framework.BBParameter<GameObject>			_gameObject;

		protected override void OnExecute() 
		{
			// A missing object or owner is not treated as an error: the node simply ends.
			if(_gameObject.value != null)
			{
				NodeCanvas.BehaviourTrees.BehaviourTreeOwner behaviour = _gameObject.value.GetComponent<NodeCanvas.BehaviourTrees.BehaviourTreeOwner> ();
				if(behaviour != null)
				{
					behaviour.StopBehaviour();
				}
			}
			
			EndAction();
		}
	}	

	/// <summary>
	/// [TELRATO] 비헤이비어트리 멈추기 액션 노드
	/// </summary>
	[ParadoxNotion.Design.Category("★ TELRATO Generic"), ParadoxNotion.Design.Description("BehaviourTree 정지")]
	public class BehaviourTreeStopSelf : NodeCanvas.Framework.ActionTask
	{
		protected override void OnExecute() 
		{
			// Looks only on the agent's own GameObject, not its children or parents; if no owner
			// is there, nothing is stopped.
			NodeCanvas.BehaviourTrees.BehaviourTreeOwner behaviour = agent.gameObject.GetComponent<NodeCanvas.BehaviourTrees.BehaviourTreeOwner> ();
			if(behaviour != null)
			{
				behaviour.StopBehaviour();
			}
			
			EndAction();
		}
	}
}
