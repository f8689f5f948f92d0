/*
 * After the base Start, registers AnimCallback as the SpecialMovement death action.
 */
namespace TELRATO
{
    using UnityEngine;
	
    public class SpecialStageUserController : Controller
    {
        public override void Start()
        {
            base.Start();

            if (_pMovement != null)
			{
				((SpecialMovement)_pMovement).DeathAction = AnimCallback;
			}
        }
    }
}
