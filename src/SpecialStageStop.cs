/*
 * Requests a forced stop or release from the special-stage movement manager, passing _stop and a
 * multiplier that defaults to 3, when the manager exists; ends right away.
 */
using UnityEngine;

namespace TELRATO
{
	/// <summary>
	/// [TELRATO] 스테이지 정지 연출을 요청.
	/// </summary>
	[ParadoxNotion.Design.Category("★ TELRATO SepcialStage")]
	public class SpecialStageStop : NodeCanvas.Framework.ActionTask
	{
		public NodeCanvas.Framework.BBParameter<bool>			_stop = true;
		public NodeCanvas.Framework.BBParameter<float>			_multiple = 3f;

		protected override void OnExecute() 
		{
			if(SpecialStageMoveManager._instance != null)
			{
				SpecialStageMoveManager._instance.ForceStop(_stop.value, _multiple.value);
			}
			EndAction();
		}
	}
}
