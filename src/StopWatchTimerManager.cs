/*
 * Keeps named StopWatchTimer instances in a dictionary and forwards control and query calls to
 * them by name. Start calls create a missing timer on demand. For unknown names, Stop, Pause,
 * Resume and AddDuration do nothing and the queries return false or 0. Names use the default
 * case-sensitive string comparer, and a released name can be started again as a fresh timer.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TELRATO
{
    public class StopWatchTimerManager : Singleton<StopWatchTimerManager>
    {
        /// <summary>
        /// Holds every timer created through this manager. Removing an entry only forgets it;
        /// callers holding the object can still use it.
        /// </summary>
        Dictionary<string, StopWatchTimer>  _dicStopWatchTimer = new Dictionary<string, StopWatchTimer>();

        public StopWatchTimerManager()
        {

        }

        /// <summary>
        /// Returns null, not the existing timer, when the name already exists. Use GetTimer to
        /// fetch an existing one.
        /// </summary>
        public StopWatchTimer CreateTimer(string strName)
        {
            StopWatchTimer tmp = null;
            if (!_dicStopWatchTimer.ContainsKey(strName))
            {
                tmp = new StopWatchTimer();
                _dicStopWatchTimer.Add(strName, tmp);
            }
            else
            {

            }

            return tmp;
        }

        /// <summary>
        /// Behaves the same as StartTimer(name, fTime): starts with a duration, creating the timer
        /// if needed.
        /// </summary>
        public void ReStart(string strName, float fTime)
        {
            if (!_dicStopWatchTimer.ContainsKey(strName))
            {
                // The key was just checked as absent, so CreateTimer cannot return null here.
                var tmp = CreateTimer(strName);
                tmp.Start(fTime);
            }
            else
            {
                var tmp = _dicStopWatchTimer[strName];
                tmp.Start(fTime);
            }
        }

        /// <summary>
        /// After release, StartTimer or ReStart with the same name creates a new timer rather than
        /// reviving the old one.
        /// </summary>
        public void ReleaseTimer(string strName)
        {
            if (_dicStopWatchTimer.ContainsKey(strName))
            {
                _dicStopWatchTimer.Remove(strName);
            }
            else
            {

            }
        }

        public void StartTimer(string strName)
        {
            if (_dicStopWatchTimer.ContainsKey(strName))
            {
                // Starts without a duration argument, unlike the overload below.
                _dicStopWatchTimer[strName].Start();
            }
            else
            {
                var tmp = CreateTimer(strName);
                tmp.Start();
            }
        }

        public void StartTimer(string strName, float fTime)
        {
            if (_dicStopWatchTimer.ContainsKey(strName))
            {
                _dicStopWatchTimer[strName].Start(fTime);
            }
            else 
            {
                var tmp = CreateTimer(strName);
                tmp.Start(fTime);
            }
        }

        public void StopTimer(string strName)
        {
            if (_dicStopWatchTimer.ContainsKey(strName))
            {
                _dicStopWatchTimer[strName].Stop();
            }
            else 
            {
                //?? 알수없는 name
            }
        }

        public void PauseTimer(string strName)
        {
            if (_dicStopWatchTimer.ContainsKey(strName))
            {
                _dicStopWatchTimer[strName].Pause();
            }
            else
            {
                //?? 알수없는 name
            }
        }

        public void ResumeTimer(string strName)
        {
            if (_dicStopWatchTimer.ContainsKey(strName))
            {
                _dicStopWatchTimer[strName].Resume();
            }
            else
            {
                //?? 알수없는 name
            }
        }

        /// <summary>
        /// Returns false for unknown names, which cannot be told apart from a known timer that has
        /// not timed out. Check GetTimer for null to distinguish them.
        /// </summary>
        public bool IsTimedOut(string strName)
        {
            bool bRet = false;
            if (_dicStopWatchTimer.ContainsKey(strName))
            {
                bRet = _dicStopWatchTimer[strName].IsTimedOut();
            }
            else
            {
                //?? 알수없는 name
            }

            return bRet;
        }

        public bool IsPaused(string strName)
        {
            bool bRet = false;
            if (_dicStopWatchTimer.ContainsKey(strName))
            {
                bRet = _dicStopWatchTimer[strName].IsPaused();
            }
            else
            {
                //?? 알수없는 name
            }

            return bRet;
        }

        public bool IsStarted(string strName)
        {
            bool bRet = false;
            if (_dicStopWatchTimer.ContainsKey(strName))
            {
                bRet = _dicStopWatchTimer[strName].IsStarted();
            }
            else
            {
                //?? 알수없는 name
            }

            return bRet;
        }

        /// <summary>
        /// Returns 0 for unknown names. Use GetTimer to tell an unknown name from a timer reporting
        /// 0.
        /// </summary>
        public float GetElapseTime(string strName)
        {
            float fRet = 0;
            if (_dicStopWatchTimer.ContainsKey(strName))
            {
                fRet = _dicStopWatchTimer[strName].GetElapseTime();
            }
            else
            {
                //?? 알수없는 name
            }
            return fRet;
        }

        public void AddDuration(string strName, float fDuration)
        {
            if (_dicStopWatchTimer.ContainsKey(strName))
            {
                // Unknown names are ignored, so a duration cannot be added before the timer
                // exists; start it first.
                _dicStopWatchTimer[strName].AddDuration(fDuration);
            }
            else
            {
                
            }
        }

        public float GetTimeLeft(string strName)
        {
            float fRet = 0;
            if (_dicStopWatchTimer.ContainsKey(strName))
            {
                fRet = _dicStopWatchTimer[strName].GetTimeLeft();
            }
            else
            {

            }

            return fRet;
        }

        public float GetDuration(string strName)
        {
            float fRet = 0;
            if (_dicStopWatchTimer.ContainsKey(strName))
            {
                fRet = _dicStopWatchTimer[strName].GetDuration();
            }
            else
            {

            }
            return fRet;
        }

        /// <summary>
        /// Unknown names yield 0, as with GetTimeLeft and GetDuration.
        /// </summary>
        public float GetProgressWeight(string strName)
        {
            float fRet = 0;
            if (_dicStopWatchTimer.ContainsKey(strName))
            {
                fRet = _dicStopWatchTimer[strName].GetProgressWeight();
            }
            else
            {

            }
            return fRet;

        }

        public void ReleaseAll()
        {
            // Forgets every timer at once. Later StartTimer or ReStart calls create fresh ones.
            _dicStopWatchTimer.Clear();
        }

        /// <summary>
        /// The only accessor that returns the live timer without creating one. Returns null for
        /// unknown names.
        /// </summary>
        public StopWatchTimer GetTimer(string name)
        {
            StopWatchTimer tmp = null;
            if (_dicStopWatchTimer.ContainsKey(name))
            {
                tmp = _dicStopWatchTimer[name];
            }

            return tmp;
        }
    }
}
