// Stand-in for Unity's engine (UnityEngine, UnityEngine.Audio): audio sources, clips and mixers. Keep volumes, settings and play state; play nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get { return 0f; } }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public float spatialBlend { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

        // Playing from Play until Stop or Pause; time does not advance.
        [field: System.NonSerialized] public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> _params = new Dictionary<string, float>();
        private readonly List<AudioMixerGroup> _groups = new List<AudioMixerGroup>();

        public bool SetFloat(string name, float value)
        {
            _params[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return _params.TryGetValue(name, out value);
        }

        public bool ClearFloat(string name)
        {
            return _params.Remove(name);
        }

        // The groups named by the path or under it; a group asked for that does not exist yet is made.
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            var found = _groups.FindAll(g => g.name == subPath || g.name.StartsWith(subPath + "/"));
            if (found.Count == 0)
            {
                var g = new AudioMixerGroup(this) { name = subPath };
                _groups.Add(g);
                found.Add(g);
            }
            return found.ToArray();
        }
    }

    public class AudioMixerGroup : Object
    {
        internal AudioMixerGroup(AudioMixer mixer)
        {
            audioMixer = mixer;
        }

        public AudioMixer audioMixer { get; private set; }
    }

    public class AudioMixerSnapshot : Object
    {
        public void TransitionTo(float timeToReach) { }
    }
}
