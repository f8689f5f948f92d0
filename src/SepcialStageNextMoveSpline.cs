/*
 * Asks the special-stage movement manager to leave its movement loop through ExitMoveLoop when an
 * instance exists, then ends.
 */
using UnityEngine;

namespace TELRATO
{
	[ParadoxNotion.Design.Category("★ TELRATO SepcialStage")]
	public class SepcialStageNextMoveSpline : NodeCanvas.Framework.ActionTask
	{
		protected override void OnExecute()
		{
			if(SpecialStageMoveManager._instance != null)
			{
				SpecialStageMoveManager._instance.ExitMoveLoop();
			}
			EndAction();
		}
	}
}
