/*
 * Sets the main and tail rotor speeds on the first RotorSystem found on the player object or its
 * children, then ends; with no player or no rotor system nothing changes.
 */
using UnityEngine;

namespace TELRATO
{
	/// <summary>
	/// [TELRATO] 유저 로터 속도 조절 액션 노드
	/// </summary>
	[ParadoxNotion.Design.Category("★ TELRATO GamePlay")]
	public class UserRotorSpeed : NodeCanvas.Framework.ActionTask
	{
		/// <summary>
		/// Both default to 0, so a node left unedited passes zero for each rotor.
		/// </summary>
		public NodeCanvas.Framework.BBParameter<float>		MainRotorSpeed = 0;
		public NodeCanvas.Framework.BBParameter<float>		TailRotorSpeed = 0;

		protected override void OnExecute() 
		{
			if(GameManager.Player != null)
			{
				RotorSystem rotorSystem = GameManager.Player.GetComponentInChildren<RotorSystem>();
				if(rotorSystem != null)
				{
					rotorSystem.SetMainRotorSpeed(MainRotorSpeed.value);
					rotorSystem.SetTailRotorSpeed(TailRotorSpeed.value);
				}
			}

			EndAction();
		}
	}
}
