/*
 * Asks the NormalCamera component on the main camera to play the effect numbered _index, then
 * ends; a main camera without NormalCamera is skipped.
 */
using UnityEngine;

namespace TELRATO
{
	/// <summary>
	/// [TELRATO] 카메라 연출 실행 액션 노드
	/// </summary>
	[ParadoxNotion.Design.Category("★ TELRATO Generic")]
	public class CameraEffectTrigger : NodeCanvas.Framework.ActionTask
	{
		public NodeCanvas.Framework.BBParameter<int>				_index;
		
		protected override void OnExecute() 
		{
			NormalCamera mainCameara = Camera.main.GetComponent<NormalCamera>();
			if(mainCameara != null)
			{
				mainCameara.PlayEffect(_index.value);
			}

			EndAction();
		}
	}
}
