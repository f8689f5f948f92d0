/*
 * Dodges sideways after a short wind-up. OnExecute starts a random prewarm timer; UpdatePrewarm
 * then picks left or right, orders a move 100 units that way and starts the dodge timer;
 * UpdateDodge ends the action when that timer runs out. OnStop tells the agent the action is done.
 */
using UnityEngine;
using NodeCanvas.Framework;
using NodeCanvas.BehaviourTrees;
using ParadoxNotion;
using ParadoxNotion.Design;
using TELRATO.AI;

namespace TELRATO.FSM
{
	public class GenericDodgeAction : ActionTask<AIAgent>
	{
		private PerformDodgeProp	_performAction;

		private Vector3				_vDodgeDirection = Vector3.zero;
		private EDodgeState			_State;
		private StopWatchTimer		_prewarmTimer			= new StopWatchTimer();
		private StopWatchTimer		_dodgeTimer				= new StopWatchTimer();
		
		private enum EDodgeState
		{
			None,
			ePrewarm,
			eDodge,
		}


		//=====================================================
		//	생성자.
		//=====================================================
		public GenericDodgeAction()
			: base()
		{
		}

		protected override void OnExecute()
		{
			base.OnExecute();

			// The explicit cast throws if performAction holds another type; a null value falls
			// back to the agent's dodge properties.
			_performAction		= (PerformDodgeProp)agent.performAction;

			if (_performAction == null)
			{
				_performAction = agent.PerformDodgeProperties;
			}

			agent.canStartAction = false;
			// Prewarm times are taken as milliseconds and turned into seconds; min 200 and max 500
			// give 0.2 to 0.5 s.
			float fTimeOut = UnityEngine.Random.Range(_performAction.PrewarmTimeMin * 0.001f, _performAction.PrewarmTimeMax * 0.001f);
			_prewarmTimer.Start(fTimeOut);
			_State = EDodgeState.ePrewarm;
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			switch (_State)
			{
				case EDodgeState.ePrewarm:
					UpdatePrewarm();
					break;
				case EDodgeState.eDodge:
					UpdateDodge();
					break;
			}
		}

		private void UpdatePrewarm()
		{
			if (_prewarmTimer.IsStarted() && _prewarmTimer.IsTimedOut())
			{
				_State = EDodgeState.eDodge;

				// Integer Random.Range excludes the upper bound, so nDir is 0 or 1, an even
				// left-or-right choice.
				int nDir = UnityEngine.Random.Range(0, 2);
				_vDodgeDirection = nDir == 0 ? -agent.transform.right : agent.transform.right;
				// The 100-unit point only sets the direction; the dodge timer, not arrival, ends
				// the move.
				Vector3 vPos = agent.transform.position + _vDodgeDirection * 100f;

				agent.MoveTo(vPos, null, false);
				// DodgeTime is in seconds: the table loader has already scaled it.
				_dodgeTimer.Start(_performAction.DodgeTime);
			}
		}

		private void UpdateDodge()
		{
			// If the dodge timer never started, the action ends at once.
			if (_dodgeTimer.IsStarted())
			{
				if (_dodgeTimer.IsTimedOut())
				{
					EndAction();
				}
			}
			else
			{
				EndAction();
			}
		}

		protected override void OnStop()
		{
			if (agent != null)
			{
				agent.DoneAction();
			}
			_prewarmTimer.Stop();
			base.OnStop();
		}
	}
}
