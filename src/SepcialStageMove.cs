/*
 * Tells the special-stage movement manager to advance to its next spline, if an instance exists,
 * and ends.
 */
using UnityEngine;

namespace TELRATO
{
	[ParadoxNotion.Design.Category("★ TELRATO SepcialStage")]
	public class SepcialStageMove : NodeCanvas.Framework.ActionTask
	{
		protected override void OnExecute()
		{
			if(SpecialStageMoveManager._instance != null)
			{
				SpecialStageMoveManager._instance.MoveNextSpline();
			}
			EndAction();
		}
	}
}
