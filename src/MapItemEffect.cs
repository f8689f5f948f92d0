/*
 * Returns this pooled effect object to ResourceManager once its particle system stops playing.
 * _playDone is reset on every enable, so the return happens once per activation.
 */
using UnityEngine;

namespace TELRATO
{
    public class MapItemEffect : MonoBehaviour
    {
        public ParticleSystem _particle;

        bool _playDone;

        void Start()
        {
            _playDone = false;
        }

        void OnEnable()
        {
            _playDone = false;
        }

        void Update()
        {
            if (_particle == null || _playDone)
                return;
            
            if (_particle.isPlaying == false)
            {
                ResourceManager.ReturnObject(gameObject);
                _playDone = true;
            }
        }
    }
}
