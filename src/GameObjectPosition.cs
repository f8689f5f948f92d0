/*
 * Moves one blackboard GameObject onto another's world position and copies the other's rotation,
 * then ends.
 */
using UnityEngine;

namespace TELRATO
{
	/// <summary>
	/// [TELRATO] 게임 오브젝트 포지션 조절 액션 노드
	/// </summary>
	[ParadoxNotion.Design.Category("★ TELRATO Generic")]
	public class GameObjectPosition : NodeCanvas.Framework.ActionTask
	{
		public NodeCanvas.Framework.BBParameter<GameObject>			_gameObject;
		public NodeCanvas.Framework.BBParameter<GameObject>			_targetObject;

		protected override void OnExecute() 
		{
			if(_targetObject != null)
			{
				_gameObject.value.transform.position = _targetObject.value.transform.position;
			}
			
			if(_targetObject != null)
			{
				// The target's world rotation is written into the moved object's local rotation,
				// so the two match only when the moved object has no rotated parent.
				_gameObject.value.transform.localRotation = _targetObject.value.transform.rotation;
			}
			
			EndAction();
		}
	}
}
