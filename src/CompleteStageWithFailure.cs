/*
 * Ends as soon as it runs and does nothing else.
 */
using UnityEngine;

namespace TELRATO
{
	[ParadoxNotion.Design.Category("★ TELRATO Generic")]
	public class CompleteStageWithFailure : NodeCanvas.Framework.ActionTask
	{
		protected override void OnExecute() 
		{
			EndAction();
		}
	}
}
