/*
 * Ends as soon as it executes and does nothing in between, so it finishes at once wherever it is
 * placed.
 */
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using UnityEngine;

namespace TELRATO
{
	[Category("★ TELRATO AI Actions")]
	public class ResetToIdle : ActionTask<AIAgent>
	{
		public ResetToIdle()
		{

		}

        protected override void OnExecute()
        {
            base.OnExecute();

            EndAction();
        }

		protected override void OnUpdate()
        {
            base.OnUpdate();
        }
	}
}
