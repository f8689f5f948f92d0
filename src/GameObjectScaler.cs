/*
 * Shrinks a GameObject in inverse proportion to a value clamped between _valueMin and _valueMax,
 * measured against the scale it had on the node's first run.
 */
using UnityEngine;

namespace TELRATO
{
	/// <summary>
	/// [TELRATO] 게임 오브젝트 크기 조절 액션 노드
	/// </summary>
	[ParadoxNotion.Design.Category("★ TELRATO Generic")]
	public class GameObjectScaler : NodeCanvas.Framework.ActionTask
	{
		public NodeCanvas.Framework.BBParameter<GameObject>			_gameObject;
		public NodeCanvas.Framework.BBParameter<float>				_scale;
		public NodeCanvas.Framework.BBParameter<float>				_valueMin;
		public NodeCanvas.Framework.BBParameter<float>				_valueMax;

		/// <summary>
		/// Captured on the first execution and reused on later ones, so repeated runs scale from
		/// the original size rather than compounding.
		/// </summary>
		private Vector3 originalScaleVector;
		private bool storedScale = false;

		protected override void OnExecute() 
		{
			float currentHPValue = Mathf.Clamp(_scale.value, _valueMin.value, _valueMax.value);
			// Example: _scale 25, min 0, max 100 gives 1 - 25/100 = 0.75 of the stored scale; a
			// value at max shrinks the object to zero.
			float scale = 1f - (currentHPValue / _valueMax.value);
			
			if(_gameObject != null)
			{
				if(!storedScale)
				{
					originalScaleVector = _gameObject.value.transform.localScale;
					storedScale = true;
				}
			}
			
			if(_gameObject != null)
			{
				Vector3 newScaleVector = originalScaleVector * scale;
				_gameObject.value.transform.localScale = newScaleVector;
			}
			
			EndAction();
		}	
	}
}
