/*
 * Deactivates either a blackboard GameObject or, when _isSelfDisable is set, the agent's own
 * GameObject.
 */
using UnityEngine;

namespace TELRATO
{
	/// <summary>
	/// [TELRATO] 게임 오브젝트 비활성화 액션 노드
	/// </summary>
	[ParadoxNotion.Design.Category("★ TELRATO Generic")]
	public class GameObjectDisable : NodeCanvas.Framework.ActionTask
	{
		public NodeCanvas.Framework.BBParameter<GameObject>			_gameObject;
		public NodeCanvas.Framework.BBParameter<bool>				_isSelfDisable = false;
		
		protected override void OnExecute() 
		{
			// When _isSelfDisable is false, a missing blackboard object returns here without
			// touching anything.
			if(_gameObject == null && !_isSelfDisable.value || _gameObject.value == null && !_isSelfDisable.value)
			{
				return;
			}

			if(!_isSelfDisable.value)
			{
				// The activeSelf check avoids calling SetActive on an object that is already
				// inactive.
				if(_gameObject.value.activeSelf)
				{
					_gameObject.value.SetActive(false);
				}
			}
			else if(_isSelfDisable.value)
			{
				agent.gameObject.SetActive(false);
			}

			EndAction();
		}
	}
}
