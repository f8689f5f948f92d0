/*
 * Drives a cockpit shutter with a small state machine. SetState records a CLOSE or OPEN request,
 * shows objects, enables the on-shutter Animator and plays the matching sound, and the next Update
 * carries the change out. CLOSE swaps the off object for the on object in a single frame. OPEN
 * waits until more than 0.15 seconds of frame time have passed before hiding the on object. The
 * main camera's FlareLayer is disabled once it is found and is turned back on only when an opening
 * finishes; several paths set GameEnviroment's isShutter to true.
 */
namespace TELRATO
{
    using UnityEngine;

    public class CockpitShutter : MonoBehaviour
    {
        public enum STATE
        {
            CLOSE, OPEN, COMPLETE
        }
        /// <summary>
        /// Starts as COMPLETE, so Update does nothing until SetState asks for CLOSE or OPEN.
        /// </summary>
        STATE _eState = STATE.COMPLETE;

        public GameObject ShutterOn;
        public GameObject ShutterOff;
        public GameObject SoundShutterOn;
        public GameObject SoundShutterOff;

        public float TotalTime = 0.1f;
        /// <summary>
        /// Accumulates frame time only while in OPEN, and is set back to zero when the wait ends.
        /// </summary>
        float _elapsedTime = 0f;

        AnimEventCockpitShutter AnimEventSutterOn;
        AnimEventCockpitShutter AnimEventSutterOff;

        Animator AnimShutterOn;

        FlareLayer _flareLayer = null;
        /// <summary>
        /// Set once a FlareLayer has been found and disabled, which stops CheckFlare from searching
        /// again.
        /// </summary>
        bool _bFlareDisable = false;
        void Start()
        {
            _bFlareDisable = false;

            CheckFlare();

            if (ShutterOff != null)
            {
                AnimEventSutterOff = ShutterOff.GetComponent<AnimEventCockpitShutter>();
            }

            if (ShutterOn != null)
            {
                AnimShutterOn = ShutterOn.GetComponent<Animator>();
                AnimEventSutterOn = ShutterOn.GetComponent<AnimEventCockpitShutter>();
                TSingleton<GameEnviroment>.instance.isShutter = true;
            }
            else
            {
                TSingleton<GameEnviroment>.instance.isShutter = true;
            }
        }

        /// <summary>
        /// Looks up the FlareLayer on Camera.main lazily, because the main camera may not exist at
        /// Start; Update retries every frame until one is found.
        /// </summary>
        void CheckFlare()
        {
            if (_bFlareDisable)
                return;

            if (_flareLayer == null && Camera.main != null)
            {
                _flareLayer = Camera.main.GetComponent<FlareLayer>();

                if (_flareLayer != null)
                {
                    _flareLayer.enabled = false;
                    _bFlareDisable = true;
                }
            }
        }

        void Update()
        {
            // Both shutter objects are required; if either is missing, the state machine never
            // advances.
            if (ShutterOn == null || ShutterOff == null)
                return;

            CheckFlare();

            switch (_eState)
            {
                case STATE.CLOSE:
                    if (_flareLayer != null)
                        _flareLayer.enabled = false;
                    ShutterOff.SetActive(false);
                    ShutterOn.SetActive(true);
                    _eState = STATE.COMPLETE;
                    TSingleton<GameEnviroment>.instance.isShutter = true;
                    break;
                case STATE.OPEN:
                    {
                        _elapsedTime += Time.deltaTime;
                        // Example: at 60 frames per second it takes ten frames (about 0.167 s)
                        // before the shutter opens, because the check is strictly greater than
                        // 0.15.
                        if (_elapsedTime > 0.15f)
                        {
                            _elapsedTime = 0f;
                            ShutterOn.SetActive(false);
                            _eState = STATE.COMPLETE;

                            if (_flareLayer != null)
                                _flareLayer.enabled = true;
                        }
                        TSingleton<GameEnviroment>.instance.isShutter = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns the off-shutter animation event's EnableMeshRender flag, or false when Start did
        /// not find that component.
        /// </summary>
        public bool IsClosing()
        {
            if (AnimEventSutterOff == null)
                return false;

            return AnimEventSutterOff.EnableMeshRender;
        }

        public void SetState(STATE state)
        {
            // Asking for the current state again is ignored, so the sound and the animator
            // enabling happen once per change.
            if (_eState == state)
                return;

            _eState = state;

            if (_eState == STATE.OPEN)
            {
                // Opening shows the off object right away; Update hides the on object later, after
                // the delay.
                ShutterOff.SetActive(true);
            }
            AnimShutterOn.enabled = true;

            if (SoundShutterOn != null && _eState == STATE.OPEN)
            {
                Singleton<SoundManager>.instance.Play(SoundShutterOn.name, false, true);
            }
            else if (SoundShutterOff != null && _eState == STATE.CLOSE)
            {
                Singleton<SoundManager>.instance.Play(SoundShutterOff.name, false, true);
            }
        }

        /// <summary>
        /// Passes the callback to the off-shutter's animation event component, which Start must
        /// already have found.
        /// </summary>
        public void SetCallback(System.Action callback)
        {
            AnimEventSutterOff._callback = callback;
        }
    }
}
