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
        // The mixer's data: the path of each group ("Master", "Master/Music", ...) in the mixer's
        // order, read from the asset's file when there is one.
        [SerializeField] private string[] m_Groups = new string[0];

        [System.NonSerialized] private readonly Dictionary<string, float> _params = new Dictionary<string, float>();
        [System.NonSerialized] private List<AudioMixerGroup> _groups;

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

        // The groups at the path or under it, in the mixer's order; a path the mixer does not
        // have yet gets a group of that name.
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            if (_groups == null)
            {
                _groups = new List<AudioMixerGroup>();
                foreach (string path in m_Groups ?? new string[0])
                {
                    _groups.Add(new AudioMixerGroup(this, path));
                }
            }
            var found = _groups.FindAll(g => g.path == subPath || g.path.StartsWith(subPath + "/"));
            if (found.Count == 0)
            {
                var g = new AudioMixerGroup(this, subPath);
                _groups.Add(g);
                found.Add(g);
            }
            return found.ToArray();
        }
    }

    public class AudioMixerGroup : Object
    {
        internal AudioMixerGroup(AudioMixer mixer, string path)
        {
            audioMixer = mixer;
            this.path = path;
            name = path.Substring(path.LastIndexOf('/') + 1);
        }

        public AudioMixer audioMixer { get; private set; }
        internal string path { get; private set; }
    }

    public class AudioMixerSnapshot : Object
    {
        public void TransitionTo(float timeToReach) { }
    }
}
