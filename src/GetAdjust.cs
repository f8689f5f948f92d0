/*
 * Writes the inverse of the adjust panel flag to the blackboard: _adjust becomes false when
 * InGameUI.adjustUI._bAdjustPanel is true, and true otherwise.
 */
using UnityEngine;

namespace TELRATO
{
	/// <summary>
	/// [TELRATO] Adjust 정보 취득
	/// </summary>
	[ParadoxNotion.Design.Category("★ TELRATO Generic")]
	public class GetAdjust : NodeCanvas.Framework.ActionTask
	{
		public NodeCanvas.Framework.BBParameter<bool>			_adjust;
		
		protected override void OnExecute() 
		{
			if(InGameUI.adjustUI._bAdjustPanel)
			{
				_adjust.value = false;
			}
			else
			{
				_adjust.value = true;
			}
			EndAction();
		}
	}
}
