/*
 * Measures elapsed time and a countdown against Time.time, with pause support. Start records the
 * start time and registers OnPausePlay with the game environment, so global pause events freeze
 * and resume the timer. Stop unregisters it. Resume shifts the start time forward by the paused
 * span, so every elapsed and remaining value leaves out pauses. While paused, queries measure up
 * to the pause moment.
 */
using UnityEngine;

namespace TELRATO
{
    public class StopWatchTimer
    {
        private float _startTime;
        /// <summary>
        /// Countdown length in seconds. It is zero after Stop, and a zero duration makes
        /// GetProgressWeight return 0.
        /// </summary>
        private float _duration = 0.0f;
        private float _timeOfPause;
        private bool _timerIsPaused;
        private bool _timerIsOn;

        public StopWatchTimer()
        {
            CommonConstruct();
            // Stop only unregisters when the timer is on, so calling it here does no environment
            // call.
            Stop();
        }

        public void CommonConstruct()
        {
            _startTime = 0.0f;
            _duration = 0.0f;
            _timeOfPause = 0.0f;
            _timerIsOn = false;
            _timerIsPaused = false;
        }

        /// <summary>
        /// Runs on garbage collection and unregisters the callback in case the timer was never
        /// stopped.
        /// </summary>
        ~StopWatchTimer()
        {
            TSingleton<GameEnviroment>.instance.UnRegisterEventCallback(OnPausePlay);
        }

        public void OnPausePlay(bool pause)
        {
            if (pause)
            {
                Pause();
            }
            else {
                Resume();
            }
        }
        
        public void Start(float fCountDownDuration)
        {
            // A repeated Start does not register OnPausePlay twice; Stop unregisters it.
            TSingleton<GameEnviroment>.instance.RegisterEventCallback(OnPausePlay);
            _duration = fCountDownDuration;
            _timeOfPause = 0f;
            _startTime = Time.time;
            _timerIsOn = true;
            _timerIsPaused = false;
        }

        /// <summary>
        /// Unlike Start(float), this keeps the current duration, which Stop resets to zero.
        /// </summary>
        public void Start()
        {
            TSingleton<GameEnviroment>.instance.RegisterEventCallback(OnPausePlay);
            _timeOfPause = 0f;
            _startTime = Time.time;
            _timerIsOn = true;
            _timerIsPaused = false;
        }

        /// <summary>
        /// ReStart registers for pause events again, as Stop unregisters them.
        /// </summary>
        public void ReStart()
        {
            TSingleton<GameEnviroment>.instance.RegisterEventCallback(OnPausePlay);
            _timeOfPause = 0f;
            _startTime = Time.time;
            _timerIsOn = true;
            _timerIsPaused = false;
        }

        public void Stop()
        {
            // Unregister only when Start has registered, matching the register in each Start
            // overload.
            if (_timerIsOn) {
                TSingleton<GameEnviroment>.instance.UnRegisterEventCallback(OnPausePlay);
            }
            _duration = 0.0f;
            _timeOfPause = 0f;
            _timerIsOn = false;
            _timerIsPaused = false;
        }

        public void Pause()
        {
            if (IsPaused() == true) {
                return;
            }
            // Pausing twice is ignored, so the first pause moment is kept.
            _timeOfPause = Time.time;
            _timerIsPaused = true;
        }

        public void Resume()
        {
            if (IsPaused() == false) {
                return;
            }
            // Example: started at 10, paused at 15, resumed at 18. The start moves to 13, so
            // elapsed time at 18 is 5, as it was when paused.
            float deltaPauseTime = Time.time - _timeOfPause;
            _startTime += deltaPauseTime;
            _timeOfPause = 0f;
            _timerIsPaused = false;
        }

        public bool IsTimedOut()
        {
            // A timer that is not running counts as timed out, so GetTimeLeft returns 0 for it.
            if (IsStarted() == false) {
                return true;
            }

            if (IsPaused() == true) {
                // While paused, time is frozen at the pause moment.
                return ((_timeOfPause - _startTime) >= _duration) ? true : false;
            }

            return ((Time.time - _startTime) >= _duration) ? true : false;
        }

        public bool IsPaused()
        {
            return _timerIsPaused;
        }

        public bool IsStarted()
        {
            return _timerIsOn;
        }

        public float GetElapseTime()
        {
            if (IsPaused() == true) {
                return _timeOfPause - _startTime;
            }

            return Time.time - _startTime;
        }

        public void AddDuration(float fAdditialTime)
        {
            _duration += fAdditialTime;
            // Negative additions can shorten the countdown, but never below zero.
            _duration = _duration < 0 ? 0 : _duration;
        }

        public float GetTimeLeft()
        {
            if (IsTimedOut() == true) {
                return 0.0f;
            }

            if (IsPaused() == true) {
                // Remaining time frozen at the pause moment.
                return _startTime + _duration - _timeOfPause;                
            }

            return _startTime + _duration - Time.time;
        }

        public float GetDuration()
        {
            return _duration;
        }

        public float GetProgressWeight()
        {
            if (_duration == 0.0f) {
                return 0.0f;
            }
            // Example: duration 10 with 4 seconds left gives (10 - 4) / 10 = 0.6. The result is
            // clamped to the range 0 to 1.
            float weight = ((_duration - GetTimeLeft()) / _duration); 
            if (weight < 0f) {
                return 0f;
            }
            if (weight > 1f) {
                return 1f;
            }
            return weight;
        }
    }
}
