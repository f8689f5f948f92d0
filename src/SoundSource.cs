/*
 * Wraps an AudioSource so it can play, fade, and hand its GameObject back to ResourceManager when
 * done. Awake caches the AudioSource and the clip length. Each play call starts a timer for that
 * length, and Update releases the object once the timer times out if it was set up as one-shot.
 * Initialize sets loop and one-shot mode and resets volume and pitch to 1. Fades run as coroutines
 * on this object, independent of SoundManager's coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace TELRATO
{
    [RequireComponent(typeof(AudioSource))]
    public class SoundSource : MonoBehaviour
    {
        private StopWatchTimer _timer = new StopWatchTimer();
        private AudioSource _AudioSource;
        /// <summary>
        /// Clip length in seconds, captured in Awake; it stays 0 when the object has no clip.
        /// </summary>
        private float _PlayTime;

        //---------------------------------------------------------
        public bool _bPlayOneShot = true;
        //---------------------------------------------------------
        public bool dontReturn;
        //---------------------------------------------------------

        void Awake()
        {
            _AudioSource = GetComponent<AudioSource>();
            if (_AudioSource != null)
            {
                // Stopped in Awake so nothing plays until a play call starts the timer along with
                // it.
                _AudioSource.Stop();
                if (_AudioSource.clip != null) _PlayTime = _AudioSource.clip.length;
                else Debug.LogError(string.Format("Audio Clip null : {0}", name));
            }
        }

        void Update()
        {
            if (this._bPlayOneShot == false)
                return;

            if (this._timer.IsStarted() == true && this._timer.IsTimedOut() == true)
                this.StopAndRelease();
        }

        //---------------------------------------------------------
        public void Initialize(float fSpatialBlend, UnityEngine.Audio.AudioMixerGroup audioMixerGroup, bool bLoop, bool bOneShot)
        {
            _AudioSource.outputAudioMixerGroup = audioMixerGroup;
            _AudioSource.spatialBlend = fSpatialBlend;
            _AudioSource.loop = bLoop;
            // Volume and pitch go back to 1, so a reused object does not keep the values it last
            // had.
            this.volume = 1.0f;
            this.pitch = 1.0f;
            this._bPlayOneShot = bOneShot;
        }
        /// <summary>
        /// Overload that leaves outputAudioMixerGroup unchanged.
        /// </summary>
        public void Initialize(float fSpatialBlend, bool bLoop, bool bOneShot)
        {
            _AudioSource.spatialBlend = fSpatialBlend;
            _AudioSource.loop = bLoop;
            this.volume = 1.0f;
            this.pitch = 1.0f;
            this._bPlayOneShot = bOneShot;
        }
        /// <summary>
        /// Gets the group through SoundManager.instance, which creates the manager if none exists;
        /// loop and one-shot mode are left unchanged.
        /// </summary>
        public void Initialize(EAudioGroup audioGroup)
        {
            _AudioSource.outputAudioMixerGroup = SoundManager.instance._audioMixerGroup[(int)audioGroup];
            this.volume = 1.0f;
            this.pitch = 1.0f;
        }
        //---------------------------------------------------------

        public void PlayOneShot()
        {
            // PlayOneShot, Play and OncePlay do the same thing. Each call restarts the timer, so
            // replaying before it times out delays the release.
            this._timer.Start(_PlayTime);

            if (_AudioSource != null) _AudioSource.Play();
        }

        public void Play()
        {
            this._timer.Start(this._PlayTime);

            if (_AudioSource != null) _AudioSource.Play();
        }

        public void OncePlay()
        {
            this._timer.Start(_PlayTime);
            if (_AudioSource != null) _AudioSource.Play();
        }

        #region utility
        public void Pause()
        {
            this._AudioSource.Pause();
        }
        public void Stop()
        {
            this._AudioSource.Stop();
        }
        public void StopAndRelease()
        {
            this._AudioSource.Stop();
            this.Release();
        }
        /// <summary>
        /// Release does not stop playback; StopAndRelease stops first.
        /// </summary>
        public void Release()
        {
            this.transform.localPosition = Vector3.zero;
            if(!this.dontReturn)
                ResourceManager.ReturnObject(this.gameObject);
        }
        #endregion

        //---------------------------------------------------------
        public void FadeOut(float fadetime)
        {
            // Fades to 0 and leaves the source playing silently without releasing it.
            StartCoroutine(ProcessFadeOut(this, fadetime));
        }
        public void FadeIn(float fadetime)
        {
            volume = 0.0f;
            this.Play();
            StartCoroutine(ProcessFadeIn(fadetime));
        }
        //---------------------------------------------------------
        IEnumerator ProcessFadeOut(SoundSource audioSource, float fadetime)
        {
            float t = 0.0f;
            float initialVolume = audioSource.volume;
            // Goes linearly from the starting volume to 0; for example, from 0.8 with fadetime 2
            // the volume is 0.4 after one second. With a fadetime of 0 or less the loop is skipped
            // and the volume drops to 0 at once.
            while (t < fadetime)
            {
                audioSource.volume = Mathf.Lerp(initialVolume, 0.0f, t / fadetime);
                t += Time.deltaTime;
                yield return null;
            }
            audioSource.volume = 0.0f;
        }
        IEnumerator ProcessFadeIn(float fadetime)
        {
            float t = 0.0f;
            while (t < fadetime)
            {
                // Lerps from the current volume rather than from 0, so each frame closes part of
                // the remaining gap and the volume rises faster than linearly before it is set to
                // exactly 1.
                this.volume = Mathf.Lerp(this.volume, 1.0f, t / fadetime);
                t += Time.deltaTime;
                yield return null;
            }
            this.volume = 1.0f;
        }
        //---------------------------------------------------------

        public bool HaveSource { get { return this._AudioSource != null; } }

        public bool isPlaying { get { return this._AudioSource.isPlaying; } }

        public bool loop { get { return this._AudioSource.loop; } set { this._AudioSource.loop = value; } }

        public UnityEngine.Audio.AudioMixerGroup audiomixergroup { get { return this._AudioSource.outputAudioMixerGroup; } set { this._AudioSource.outputAudioMixerGroup = value; } }

        public float volume { get { return this._AudioSource.volume; } set { this._AudioSource.volume = value; } }

        public float pitch { get { return this._AudioSource.pitch; } set { this._AudioSource.pitch = value; } }

        public float mindistance { get { return this._AudioSource.minDistance; } set { this._AudioSource.minDistance = value; } }

        public float maxdistance { get { return this._AudioSource.maxDistance; } set { this._AudioSource.maxDistance = value; } }

        public float spatialBlend { get { return this._AudioSource.spatialBlend; } set { this._AudioSource.spatialBlend = value; } }
        //---------------------------------------------------------

    }
}
