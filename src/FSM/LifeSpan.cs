/*
 * Destroys the agent's owner once the agent's LifeSpan time has run out after the action begins;
 * the action itself never ends.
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
	/// 수명이 다하면 Owner를 삭제한다.
	/// </summary>
	//==================================================================================================
	public class LifeSpan : ActionTask<AIAgent>
	{
		private float				_fLifeSpan = 1f;
		private StopWatchTimer		_timer = new StopWatchTimer();

		//=====================================================
		//	생성자.
		//=====================================================
		public LifeSpan()
			: base()
		{
		}

		protected override void OnExecute()
		{
			base.OnExecute();
			_fLifeSpan = agent.LifeSpan;

			// A zero or negative lifespan never starts the timer, so the owner is never destroyed
			// by this action.
			if (_fLifeSpan > 0f)
			{
				_timer.Start(_fLifeSpan);
			}
		}


		protected override void OnUpdate()
		{
			base.OnUpdate();

			if (_timer.IsStarted() && _timer.IsTimedOut())
			{
				// Stopping the timer first keeps DestoryOneSelf from being called again on later
				// updates.
				_timer.Stop();
				agent.Owner.DestoryOneSelf();
			}
		}
	}
}
