/*
 * Pauses the BehaviourTreeOwner found on a blackboard GameObject and ends at once; if the object
 * carries no owner, nothing is paused.
 */
using UnityEngine;

namespace TELRATO
{
	/// <summary>
	/// [TELRATO] 비헤이비어트리 일시정지 액션 노드
	/// </summary>
	[ParadoxNotion.Design.Category("★ TELRATO Generic"), ParadoxNotion.Design.Description("BehaviourTree 일시정지")]
	public class BehaviourTreePause : NodeCanvas.Framework.ActionTask
	{
		/// <summary>
		/// Created up front so the parameter itself is never a null reference, even when left unset
		/// in the editor.
		/// </summary>
		public NodeCanvas.Framework.BBParameter<GameObject>			_gameObject = new NodeCanvas.Framework.BBParameter<GameObject>();

		protected override void OnExecute() 
		{
			NodeCanvas.BehaviourTrees.BehaviourTreeOwner behaviour = _gameObject.value.GetComponent<NodeCanvas.BehaviourTrees.BehaviourTreeOwner> ();
			if(behaviour != null)
			{
				behaviour.PauseBehaviour();
			}
			
			EndAction();
		}
	}
}
