/*
 * Sets a blackboard GameObject's world position, its world rotation from Euler angles, and its
 * local scale from three blackboard vectors, then ends.
 */
using UnityEngine;

namespace TELRATO
{
	/// <summary>
	/// [TELRATO] 게임 오브젝트 위치 액션 노드
	/// </summary>
	[ParadoxNotion.Design.Category("★ TELRATO Generic")]
	public class GameObjectTransform : NodeCanvas.Framework.ActionTask
	{
		public NodeCanvas.Framework.BBParameter<GameObject>			_gameObject;
		public NodeCanvas.Framework.BBParameter<Vector3>			_position;
		public NodeCanvas.Framework.BBParameter<Vector3>			_rotation;
		public NodeCanvas.Framework.BBParameter<Vector3>			_scale;
		
		protected override void OnExecute() 
		{
			if(_position != null)
			{
				_gameObject.value.transform.position = _position.value;
			}

			if(_rotation != null)
			{
				// Angles are in degrees; Quaternion.Euler applies them around Z, then X, then Y.
				_gameObject.value.transform.rotation =  Quaternion.Euler(_rotation.value);
			}

			if(_scale != null)
			{
				_gameObject.value.transform.localScale = _scale.value;
			}

			EndAction();
		}
	}
}
