/*
 * Gates three special actions (weaving, curve dash and run away) behind their own cooldowns plus a
 * shared global cooldown. Each Ready method returns true only while both its own timer and the
 * global timer are stopped. The Start methods and GlobalCoolStart start the timers with the
 * inspector-set times. The three flags are separate state set by callers.
 */
namespace TELRATO
{
	using UnityEngine;

	[System.Serializable]
	public class SpecialActionFactor
	{
		private StopWatchTimer _globalCoolTimer = new StopWatchTimer();
		private StopWatchTimer _weavingCoolTimer = new StopWatchTimer();
		private StopWatchTimer _curveDashCoolTimer = new StopWatchTimer();
		private StopWatchTimer _runAwayCoolTimer = new StopWatchTimer();

		public float GlobalCoolTime = 0.2f;
		public float WeavingCoolTime = 1.0f;
		public int WeavingDrawValue = 100;

		public float CurveDashCoolTime = 30.0f;
		public int CurveDashDrawValue = 100;

		public float RunAwayCoolTime = 60.0f;
		public int RunAwayDrawValue = 100;

		public bool isStartWeaving { get; set; }
		public bool isCurveDash { get; set; }
		public bool isRunAway { get; set; }

		public SpecialActionFactor()
		{
			this.Reset();
		}

		/// <summary>
		/// Only the flags are cleared; running cooldown timers keep going.
		/// </summary>
		public void Reset()
		{
			this.isStartWeaving = false;
			this.isCurveDash = false;
			this.isRunAway = false;
		}

		/// <summary>
		/// Update must be called regularly. Stopping a timed-out timer is what lets a Ready method
		/// return true again, and a timer that has timed out but is not yet stopped still blocks
		/// it.
		/// </summary>
		public void Update()
		{
			if (_globalCoolTimer.IsStarted() && _globalCoolTimer.IsTimedOut())
			{
				_globalCoolTimer.Stop();
			}

			if (_weavingCoolTimer.IsStarted() && _weavingCoolTimer.IsTimedOut())
			{
				_weavingCoolTimer.Stop();
			}

			if (_curveDashCoolTimer.IsStarted() && _curveDashCoolTimer.IsTimedOut())
			{
				_curveDashCoolTimer.Stop();
			}

			if (_runAwayCoolTimer.IsStarted() && _runAwayCoolTimer.IsTimedOut())
			{
				_runAwayCoolTimer.Stop();
			}
		}

		public bool ReadyWeaving()
        {
			if(!_weavingCoolTimer.IsStarted() && !_globalCoolTimer.IsStarted())
            {
				return true;
			}

			return false;
		}

		public bool ReadyCurveDash()
		{
			if (!_curveDashCoolTimer.IsStarted() && !_globalCoolTimer.IsStarted())
			{
				return true;
			}

			return false;
		}

		public bool ReadyRunAway()
		{
			if (!_runAwayCoolTimer.IsStarted() && !_globalCoolTimer.IsStarted())
			{
				return true;
			}

			return false;
		}

		public void GlobalCoolStart()
        {
			_globalCoolTimer.Start(GlobalCoolTime);
		}

		public void StartWeavingCool()
		{
			_weavingCoolTimer.Start(WeavingCoolTime);
		}

		public void StartCurveDashCool()
		{
			_curveDashCoolTimer.Start(CurveDashCoolTime);
		}

		public void StartRunAwayCool()
		{
			_runAwayCoolTimer.Start(RunAwayCoolTime);
		}
	}
}
