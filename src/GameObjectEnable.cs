/*
 * Activates a blackboard GameObject if it is inactive, then ends.
 */
using UnityEngine;

namespace TELRATO
{
	/// <summary>
	/// [TELRATO] 게임 오브젝트 활성화 액션 노드
	/// </summary>
	[ParadoxNotion.Design.Category("★ TELRATO Generic")]
	public class GameObjectEnable : NodeCanvas.Framework.ActionTask
	{
		public NodeCanvas.Framework.BBParameter<GameObject>			_gameObject;
		
		protected override void OnExecute() 
		{
			if(_gameObject == null || _gameObject.value == null)
			{
				return;
			}
			
			// Only activeSelf is checked, so an object under an inactive parent is still set
			// active yet stays hidden in the hierarchy.
			if(!_gameObject.value.activeSelf)
			{
				_gameObject.value.SetActive(true);
			}
			
			EndAction();
		}
	}
}
