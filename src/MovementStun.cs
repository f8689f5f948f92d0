/*
 * A status effect that adds a move stun to its agent on entry and releases it on exit. It
 * completes once its one-second stopwatch has started and timed out.
 */
namespace TELRATO
{
	using AI;

	public class MovementStun : StatusEffect
	{
		private StopWatchTimer _timer = new StopWatchTimer();

		private float _stunTime = 1.0f;

		public override void OnEnter()
		{
			this.agent.AddMoveStun();
			_timer.Start(_stunTime);
		}

		public override void OnExit()
		{
			this.agent.ReleaseMoveStun();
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
