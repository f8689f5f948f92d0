// Stand-in for Unity's engine (UnityEngine): animators, legacy animations and particle systems. Keep parameters and play state; a legacy animation plays its clips over time and sends their events.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo { }

    // Called by an animator controller's states; none is loaded here, so nothing calls them.
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        [System.NonSerialized] private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        [System.NonSerialized] private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        [System.NonSerialized] private readonly Dictionary<string, int> _ints = new Dictionary<string, int>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;

        // The name of the state last asked for; empty once stopped.
        [field: System.NonSerialized] internal string playingState { get; private set; } = "";

        /// <summary>
        /// Only the name is kept: no state is looked up or animated and no parameter drives
        /// anything, unlike Unity, where the controller's named state starts playing.
        /// </summary>
        public void Play(string stateName)
        {
            playingState = stateName ?? "";
        }

        public void Stop()
        {
            playingState = "";
        }

        public void SetBool(string name, bool value) { _bools[name] = value; }
        public bool GetBool(string name) { bool v; return _bools.TryGetValue(name, out v) && v; }
        public void SetFloat(string name, float value) { _floats[name] = value; }
        public float GetFloat(string name) { float v; return _floats.TryGetValue(name, out v) ? v : 0f; }
        public void SetInteger(string name, int value) { _ints[name] = value; }
        public int GetInteger(string name) { int v; return _ints.TryGetValue(name, out v) ? v : 0; }

        // No controller graph is loaded, so no state carries a behaviour.
        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            return null;
        }
    }

    // An event of a clip: at its time, the function of that name on the animated object's components, with the parameter given.
    [System.Serializable]
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName = "";
        public string stringParameter = "";
        public float floatParameter;
        public int intParameter;

        /// <summary>
        /// One value is chosen by which field is set, in the order string, float, int, else null,
        /// so a float event whose value is 0 sends no argument, unlike Unity, which picks the
        /// argument by the receiving method's parameter type.
        /// </summary>
        internal object parameter
        {
            get { return stringParameter != "" ? stringParameter : floatParameter != 0f ? floatParameter : intParameter != 0 ? (object)intParameter : null; }
        }
    }

    public class AnimationClip : Object
    {
        [SerializeField] private float _length;
        [SerializeField] private AnimationEvent[] _events = new AnimationEvent[0];

        public float length { get { return _length; } }
        public AnimationEvent[] events { get { return _events.OrderBy(e => e.time).ToArray(); } }
    }

    public sealed class AnimationState
    {
        internal AnimationState(AnimationClip clip)
        {
            this.clip = clip;
            name = clip.name;
        }

        public AnimationClip clip { get; private set; }
        public string name { get; private set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float length { get { return clip.length; } }
        internal bool playing { get; set; }
        // Started and not yet advanced: an event at the start time is still to come.
        internal bool fresh { get; set; }
    }

    public sealed class Animation : Behaviour
    {
        [System.NonSerialized] private readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
        [SerializeField] private AnimationClip _clip;
        [SerializeField] private bool _playAutomatically = true;
        [System.NonSerialized] private bool _on;

        public AnimationClip clip
        {
            get { return _clip; }
            set { _clip = value; }
        }

        // The one clip this animation knows is its default clip.
        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (_states.TryGetValue(name ?? "", out s))
                {
                    return s;
                }
                if (_clip != null && _clip.name == name)
                {
                    s = new AnimationState(_clip);
                    _states[name] = s;
                    return s;
                }
                return null;
            }
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = this[name];
            return s == null ? null : s.clip;
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in _states.Values)
                {
                    if (s.playing)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState s;
            return _states.TryGetValue(name ?? "", out s) && s.playing;
        }

        public bool Play()
        {
            return _clip != null && Play(_clip.name);
        }

        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s == null)
            {
                return false;
            }
            foreach (AnimationState other in _states.Values)
            {
                other.playing = other == s && other.playing;
            }
            s.fresh = !s.playing;
            s.playing = true;
            return true;
        }

        // The player loop, after Update: an animation just enabled plays its default clip (Play Automatically), and each
        // playing clip of the scene's active animations advances by the frame's time.
        internal static void Advance()
        {
            foreach (GameObject go in SceneObjects.Live())
            {
                foreach (Animation a in go.GetComponents<Animation>())
                {
                    bool on = go.activeInHierarchy && a.enabled;
                    if (on && !a._on && a._playAutomatically && a._clip != null && !a.IsPlaying(a._clip.name))
                    {
                        a.Play();
                    }
                    a._on = on;
                    if (on)
                    {
                        a.Step(Time.deltaTime);
                    }
                }
            }
        }

        // Moves each playing state on by its speed, sends the events passed (as Unity does, by name to the object's
        // components) and stops a clip at its end.
        private void Step(float deltaTime)
        {
            foreach (AnimationState s in _states.Values.ToArray())
            {
                if (!s.playing)
                {
                    continue;
                }
                float from = s.time;
                bool fresh = s.fresh;
                s.fresh = false;
                s.time = Mathf.Min(from + deltaTime * s.speed, s.length);
                foreach (AnimationEvent e in s.clip.events)
                {
                    if (s.playing && !s.fresh && (e.time > from || fresh && e.time == from) && e.time <= s.time)
                    {
                        gameObject.SendMessage(e.functionName, e.parameter);
                    }
                }
                // A clip always stops and rewinds at its end here, unlike Unity, where a looping
                // or ping-pong wrap mode keeps it playing.
                if (s.playing && !s.fresh && s.time >= s.length)
                {
                    s.playing = false;
                    s.time = 0f;
                }
            }
        }

        public void Stop()
        {
            foreach (AnimationState s in _states.Values)
            {
                s.playing = false;
                s.time = 0f;
            }
        }

        public void Stop(string name)
        {
            AnimationState s;
            if (_states.TryGetValue(name ?? "", out s))
            {
                s.playing = false;
                s.time = 0f;
            }
        }
    }

    public class ParticleSystem : Component
    {
        [field: System.NonSerialized] public bool isPlaying { get; private set; }
        public bool loop = true;
        public float duration { get; set; } = 5f;
        public float startLifetime { get; set; } = 5f;
        public float playbackSpeed { get; set; } = 1f;
        public Color startColor { get; set; } = new Color(1f, 1f, 1f, 1f);
        public float time { get; set; }

        private IEnumerable<ParticleSystem> With(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[] { this };
        }

        public void Play() { Play(true); }

        /// <summary>
        /// Only the flag is set: time never advances and loop and duration have no effect, so a
        /// system stays playing until stopped, unlike Unity, where a non-looping system ends after
        /// its duration.
        /// </summary>
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem p in With(withChildren))
            {
                p.isPlaying = true;
            }
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem p in With(withChildren))
            {
                p.isPlaying = false;
            }
        }

        public void Clear() { Clear(true); }

        public void Clear(bool withChildren)
        {
            foreach (ParticleSystem p in With(withChildren))
            {
                p.time = 0f;
            }
        }

        // No particles are simulated: a system is alive while it plays.
        public bool IsAlive(bool withChildren)
        {
            foreach (ParticleSystem p in With(withChildren))
            {
                if (p.isPlaying)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
