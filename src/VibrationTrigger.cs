/*
 * Asks the VibrationMgr singleton to play the vibration selected by _index, then ends immediately.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace TELRATO
{
	
	///	<summary>
	/// 바이브레이션 효과 액션 노드
	///	</summary>
	[Category("★ TELRATO Generic")]
	public class VibrationTrigger : ActionTask 
	{
		public BBParameter<int>		_index;

		protected override void OnExecute () 
		{
			Singleton<VibrationMgr>.instance.Vibrate(_index.value);

			EndAction();
		}
	}
}
