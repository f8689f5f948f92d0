/*
 * Makes the current player invincible if one exists and ends; nothing in this task turns
 * invincibility off again.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;


namespace TELRATO
{
	[Category("★ TELRATO GamePlay")]
	public class UserInvincible : ActionTask 
	{
		protected override void OnExecute() {

			if (GameManager.Player != null)
			{
				GameManager.Player.IsInvincible = true;
			}

			EndAction();
		}
	}
}
