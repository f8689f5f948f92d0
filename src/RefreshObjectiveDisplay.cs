/*
 * Carries an objective index and number as editor parameters; running it only ends the action.
 */
using UnityEngine;

namespace TELRATO
{
	[ParadoxNotion.Design.Category("★ TELRATO ObjectiveManagement")]
	public class RefreshObjectiveDisplay : NodeCanvas.Framework.ActionTask
	{
		public NodeCanvas.Framework.BBParameter<int>				_index;
		public NodeCanvas.Framework.BBParameter<int>				_number;
		
		protected override void OnExecute() 
		{
			EndAction();
		}
	}
}
