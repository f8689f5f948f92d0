/*
 * Starts the NodeCanvas FSMOwner on a blackboard GameObject and ends immediately; an object
 * without an FSMOwner is left as it is.
 */
using UnityEngine;

namespace TELRATO
{
	/// <summary>
	/// [TELRATO] FSM 시작 액션 노드
	/// </summary>
	[ParadoxNotion.Design.Category("★ TELRATO Generic"), ParadoxNotion.Design.Description("FSM 시작")]
	public class FSMStart : NodeCanvas.Framework.ActionTask
	{
		public NodeCanvas.Framework.BBParameter<GameObject>			_gameObject = new NodeCanvas.Framework.BBParameter<GameObject>();
		
		protected override void OnExecute() 
		{
			// Searches only the object itself for the FSMOwner, not its children.
			NodeCanvas.StateMachines.FSMOwner fsmOwner= _gameObject.value.GetComponent<NodeCanvas.StateMachines.FSMOwner> ();
			if(fsmOwner != null)
			{
				fsmOwner.StartBehaviour();
			}
			
			EndAction();
		}
	}
}
