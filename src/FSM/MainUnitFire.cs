/*
 * Fires the agent's main weapon. OnExecute copies the chosen attack settings into a new
 * AttackProperty and starts fire with it; OnUpdate ends the action once the agent reports
 * reloading; OnStop stops fire and clears canMainUnitFire.
 */
using UnityEngine;
using NodeCanvas.Framework;
using NodeCanvas.BehaviourTrees;
using ParadoxNotion;
using ParadoxNotion.Design;
using TELRATO.AI;

namespace TELRATO.FSM
{
	//==================================================================================================
	/// <summary>
	/// Target을 향해 사격한다.
	/// </summary>
	//==================================================================================================
	public class MainUnitFire : ActionTask<AIAgent>
	{
		private PerformAttackProp					_performAction;
		//=====================================================
		//	생성자.
		//=====================================================
		public MainUnitFire()
			: base()
		{
		}

		protected override void OnExecute()
		{
			base.OnExecute();


			// The explicit cast throws if performAction holds another type; only a null value
			// falls back to the first attack property.
			_performAction = (PerformAttackProp)agent.performAction;

			if (_performAction == null)
			{
				_performAction = agent.PerformAttackProperties[0];
			}

            // Weapon, type, range and body, plus the prearranged effect, socket and duration, are
            // carried over; fields not set here keep their defaults.
            AttackProperty attackProperty = new AttackProperty();
            attackProperty.weaponIndex = _performAction.WeaponNo;
            attackProperty.attkType = _performAction.WeaponActionType;
            attackProperty.attackRange = _performAction.AttackRange;
			attackProperty.weaponBody = _performAction.WeaponBody;
			attackProperty.effectPath = _performAction.PrearrangeActionEffect;
			attackProperty.effectSocket = _performAction.PrearrangeActionEffectSocket;
			attackProperty.prewarmDuration = _performAction.PrearrangeActionDuration;

			agent.StartFire(attackProperty);
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
			if(agent.IsReloading)
			{
				EndAction();
			}
		}

		protected override void OnStop()
		{
			agent.StopFire();
			agent.canMainUnitFire = false;
			base.OnStop();
		}
	}
}
