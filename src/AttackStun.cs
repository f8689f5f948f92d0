/*
 * A status effect that adds an attack stun to its agent on entry and releases it on exit. It
 * reports complete once its one-second stopwatch has started and run out.
 */
namespace TELRATO
{
	using UnityEngine;
	using AI;

	public class AttackStun : StatusEffect
	{
		private StopWatchTimer _timer = new StopWatchTimer();

		private float _stunTime = 1.0f;

		public override void OnEnter()
		{
			this.agent.AddAttkStun();
			_timer.Start(_stunTime);
		}

		public override void OnExit()
		{
			this.agent.ReleaseAttkStun();
			_timer.Stop();
		}

		public override bool IsComplete()
		{
			if (this._timer.IsStarted() && this._timer.IsTimedOut())
			{
				return true;
			}

			return false;
		}
	}
}
