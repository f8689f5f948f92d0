/*
 * Returns its GameObject to ResourceManager once a StopWatchTimer, started in Start with a
 * positive _Time, times out; with _Time zero or less the timer never starts.
 */
using UnityEngine;

namespace TELRATO
{
    public class ClearTimeout : MonoBehaviour
    {
        public float _Time;
        StopWatchTimer _timer = new StopWatchTimer();

        // Use this for initialization
        void Start()
        {
            if(_Time > 0.0f)
            {
                _timer.Start(_Time);
            }
        }

        // Update is called once per frame
        void Update()
        {
            if(_timer.IsStarted() && _timer.IsTimedOut())
            {
                _timer.Stop();
                ResourceManager.ReturnObject(gameObject);
            }
        }
    }
}
