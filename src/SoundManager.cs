/*
 * Central audio component that loads sound prefabs through ResourceManager, routes them to mixer
 * groups and drives background music transitions. Volumes are written as exposed mixer parameters
 * whose names come from GetString. The play calls parent each loaded SoundSource under this
 * object, then initialize it and start it. Background music is tracked in _bgm and handed over
 * through coroutines run on this object. Each transition starts with StopAllCoroutines, so
 * starting a new one cancels the one in progress, but fades running on a SoundSource itself are
 * not cancelled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace TELRATO
{
    public class SoundManager : Singleton<SoundManager>
    {
        //------------------------------------------------------------------
        private readonly float DEFAULT_MIXERVOLUME = -80.0f;
        /// <summary>
        /// Bottom of the range that SetVolumePer maps nonzero percentages onto; exactly 0% and the
        /// mute methods use DEFAULT_MIXERVOLUME (-80) instead.
        /// </summary>
        private readonly float DEFAULT_MINVOLUME = -20.0f;
        private readonly float DEFAULT_MAXVOLUME = 0.0f;
        /// <summary>
        /// Loaded once in Initialize; if the load fails it stays null, and SetVolume, SetVolumePer
        /// and GetVolume then do nothing or return 0.
        /// </summary>
        private UnityEngine.Audio.AudioMixer _audioMixer = null;
        /// <summary>
        /// Groups matched by the "Master" path. GetSound, Play and SoundSource.Initialize index
        /// this array by the integer value of EAudioGroup, so the group order must match the enum
        /// order.
        /// </summary>
        public UnityEngine.Audio.AudioMixerGroup[] _audioMixerGroup = null;
        //------------------------------------------------------------------
        public SoundSource _bgm = null;
        //------------------------------------------------------------------
        private bool _initialize = false;
        /// <summary>
        /// A value of 9999 means no master level is saved. MuteMaster stores the real level here
        /// and ReturnMaster restores it, so a second mute cannot overwrite the saved level with
        /// -80.
        /// </summary>
        private float _master = 9999.0f;
        //------------------------------------------------------------------
        private void Awake()
        {
            // Initializing in Awake means the mixer is ready even if nobody calls Initialize; the
            // flag makes any later call return at once.
            this.Initialize();
        }
        public void Initialize()
        {
            if (this._initialize)
                return;

            // The flag is set before loading, so the load is attempted only once even when it
            // fails.
            this._initialize = true;

            this._audioMixer = ResourceManager.instance.LoadResource<UnityEngine.Audio.AudioMixer>("sound__IXRENIX2AudioMixer");
            if (_audioMixer != null)
            {
                this._audioMixerGroup = this._audioMixer.FindMatchingGroups("Master");
            }
        }

        public void MuteMaster()
        {
            if (this._master == 9999.0f)
            {
                this._master = this.GetVolume(EAudioGroup.Master);
                this.SetVolume(EAudioGroup.Master, this.DEFAULT_MIXERVOLUME);
            }
        }
        public void ReturnMaster()
        {
            if (this._master != 9999.0f)
            {
                this.SetVolume(EAudioGroup.Master, this._master);
                this._master = 9999.0f;
            }
        }

        public void MuteMusic()
        {
            // Writes -80 straight into the parameter and saves no previous level; restore it with
            // SetVolume or SetVolumePer.
            this.SetVolume(EAudioGroup.Music, this.DEFAULT_MIXERVOLUME);
        }

        public void MuteResult()
        {
            this.SetVolume(EAudioGroup.Player, this.DEFAULT_MIXERVOLUME);
            this.SetVolume(EAudioGroup.Unit, this.DEFAULT_MIXERVOLUME);
        }
        public void ClearResult()
        {
            // ClearFloat removes the overrides written by MuteResult, so the Player and Unit
            // parameters go back to the current snapshot's values.
            _audioMixer.ClearFloat(this.GetString(EAudioGroup.Player));
            _audioMixer.ClearFloat(this.GetString(EAudioGroup.Unit));
        }

        /// <summary>
        /// 실제 값으로 볼륨을 셋.
        /// 유의 : SetVol(-80) : 안들림. SetVol(100) : 크게 들림.
        /// </summary>
        public void SetVolume(EAudioGroup eAudioGroup, float fVolume)
        {
            if (this._audioMixer != null)
                this._audioMixer.SetFloat(GetString(eAudioGroup), fVolume);
        }
        public void SetVolumePer(EAudioGroup eAudioGroup, float per)
        {
            //0% : 최소 소리, 100% : 최대 소리.
            //0% : -80, 100% : 0
            float vol = DEFAULT_MIXERVOLUME;

            // per is a percentage. Exactly 0 gives -80; any other value maps linearly from -20
            // toward 0. For example, 50 gives 20 * 50 * 0.01 - 20 = -10, and 100 gives 0. Nothing
            // is clamped, so 150 gives +10, and even 1 jumps from -80 to -19.8.
            if (per != 0.0f)
                vol = (DEFAULT_MAXVOLUME - DEFAULT_MINVOLUME) * per * 0.01f + DEFAULT_MINVOLUME;

            if (this._audioMixer != null)
                this._audioMixer.SetFloat(GetString(eAudioGroup), vol);
        }

        /// <summary>
        /// 실제 볼륨 값을 갖고옴.
        /// '-80(안들림)' ~ '+100(시끄러움)'
        /// </summary>
        public float GetVolume(EAudioGroup eAudioGroup)
        {
            // Returns 0 when the mixer is missing, because vol is only written through GetFloat.
            float vol = 0.0f;

            if (this._audioMixer != null)
                this._audioMixer.GetFloat(GetString(eAudioGroup), out vol);

            return vol;
        }

        public void Clear()
        {
            // 모든 사운드 소스 릴리즈
            SoundSource[] arrSoundSource = base.GetComponentsInChildren<SoundSource>(true);
            // Includes inactive children. Release does not stop playback and hands each object to
            // ResourceManager.ReturnObject unless it is marked dontReturn.
            for (int i = 0, iMaxCount = arrSoundSource.Length; i < iMaxCount; i++)
                arrSoundSource[i].Release();

            // Dropping _bgm leaves the next crossfade with no old music to fade out.
            this._bgm = null;
        }

        public void SetHighPassFilter(EAudioGroup group, float fHighPassFilter)
        {
            int iArrCount = _audioMixerGroup.Length;
            for (int i = 0; i < iArrCount; ++i)
            {
                // Uses the first group whose name equals the enum name, then sets
                // "HighPassFilterCoutOff" on that group's mixer. That mixer is shared by all the
                // groups, so the parameter applies mixer-wide. If no name matches, nothing
                // happens.
                if (_audioMixerGroup[i].name == group.ToString())
                {
                    _audioMixerGroup[i].audioMixer.SetFloat("HighPassFilterCoutOff", fHighPassFilter);
                    break;
                }
            }
        }

        //-----------------------------------------------------------------
        /// <summary>
        /// 리소스 매니져를 통해서 해당 오디오클립을 가지고 있는 프리팹 로드. 로드된 프리팹에 있는 SoundSource객체를 리턴한다.
        /// 로드에 실패하면 null 반환.
        /// </summary>
        /// <param name="name"></param>
        public SoundSource Load(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;

            GameObject audioSourceObject = ResourceManager.instance.LoadResource<GameObject>(name, true, true);
            if (audioSourceObject == null)
                return null;

            SoundSource soundSource = audioSourceObject.GetComponent<SoundSource>();
            if (soundSource == null)
            {
                // Adding a SoundSource also adds an AudioSource through RequireComponent; that
                // source has no clip, so SoundSource.Awake logs its own error as well.
                soundSource = audioSourceObject.AddComponent<SoundSource>();
                Debug.LogError("audioSourceObject.AddComponent<SoundSource>();");
            }

            return soundSource;
        }
        /// <summary>
        /// Loads a source and prepares it without playing it. The source gets a reset local
        /// transform under this manager and is made fully 3D (spatialBlend 1) or fully 2D (0). It
        /// is routed to the group at index (int)audioGroup, and its volume and pitch are reset to
        /// 1.
        /// </summary>
        public SoundSource GetSound(string name, EAudioGroup audioGroup, bool bLoop = false, bool bOneShot = false, bool b3D = false)
        {
            //해당 오디오 클립을 플레이 할 수 있는 SoundSource 객체를 로드한다.
            SoundSource soundSource = this.Load(name);

            if (soundSource != null)
            {
                // Keeping loaded sources under this object is what lets Clear find them.
                soundSource.transform.SetParent(base.gameObject.transform);
                soundSource.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                soundSource.transform.localRotation = Quaternion.identity;
                soundSource.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                soundSource.Initialize(b3D == true ? 1.0f : 0.0f, this._audioMixerGroup[(int)audioGroup], bLoop, bOneShot);
            }
            return soundSource;
        }
        /// <summary>
        /// This overload has no group, so the source keeps whatever mixer output its prefab had;
        /// the matching GetSound never sets outputAudioMixerGroup. Passing a position makes the
        /// sound 3D and moves it to that world position after its local transform was reset.
        /// </summary>
        public SoundSource Play(string name, bool bLoop = false, bool bOneShot = true, Vector3? pos = null)
        {

            SoundSource source = this.GetSound(name, bLoop, bOneShot, pos.HasValue);
            if (source != null)
            {
                if (pos.HasValue) source.gameObject.transform.position = pos.Value;
                source.Play();
            }
            return source;
        }

        public SoundSource GetSound(string name, bool bLoop, bool bOneShot, bool b3D)
        {
            //해당 오디오 클립을 플레이 할 수 있는 SoundSource 객체를 로드한다.
            SoundSource soundSource = Load(name);
            if (soundSource != null)
            {
                soundSource.transform.SetParent(base.gameObject.transform);
                soundSource.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                soundSource.transform.localRotation = Quaternion.identity;
                soundSource.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                soundSource.Initialize(b3D == true ? 1.0f : 0.0f, bLoop, bOneShot);
            }
            return soundSource;
        }
        public SoundSource Play(string name, EAudioGroup audioGroup, bool bLoop = false, bool bOneShot = true, Vector3? pos = null)
        {
            //해당 오디오 클립을 플레이 할 수 있는 SoundSource 객체를 로드한다.
            SoundSource source = this.GetSound(name, audioGroup, bLoop, bOneShot, pos.HasValue);
            if (source != null)
            {
                if (pos.HasValue) source.gameObject.transform.position = pos.Value;
                source.Play();

                // Music sources go to ProcessCrossFade with zero times. That fades out and
                // releases the previous _bgm, calls Play on this source again and records it as
                // _bgm.
                switch (audioGroup)
                {
                    case EAudioGroup.Music:
                        this.CrossFadeBGM(source, true, 0.0f, 0.0f, 0.0f);
                        break;
                }
            }
            return source;
        }

        /// <summary>
        /// Works like the named overload but takes a source the caller already holds. The source is
        /// reparented and reinitialized, so any volume or pitch set on it beforehand goes back to
        /// 1.
        /// </summary>
        public SoundSource Play(SoundSource source, EAudioGroup audioGroup, bool bLoop = false, bool bOneShot = true, Vector3? pos = null)
        {
            if (source != null)
            {
                source.transform.SetParent(base.gameObject.transform);
                source.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                source.transform.localRotation = Quaternion.identity;
                source.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                source.Initialize(pos.HasValue == true ? 1.0f : 0.0f, _audioMixerGroup[(int)audioGroup], bLoop, bOneShot);
                if (pos.HasValue) source.gameObject.transform.position = pos.Value;
                source.Play();

                switch (audioGroup)
                {
                    case EAudioGroup.Music:
                        this.CrossFadeBGM(source, true, 0.0f, 0.0f, 0.0f);
                        break;
                }
            }
            return source;
        }

        //-------------------
        //BGM
        public void CrossFadeBGM(SoundSource newSoundSource, bool loop, float fadeOutTime, float delayTime, float fadeIntime)
        {
            if (newSoundSource == null)
                return;

            // Cancels any transition still running here; the sources it was handling stay at
            // whatever volume they had reached.
            this.StopAllCoroutines();
            // _bgm is read now, so the coroutine fades out the music that was current at call
            // time.
            this.StartCoroutine(this.ProcessCrossFade(_bgm, newSoundSource, fadeOutTime, delayTime, fadeIntime));
        }
        public void FadeOutBGM(float fadetime)
        {
            this.StopAllCoroutines();
            // The old music is only faded to silence, not stopped or released. It stays in _bgm,
            // so a later crossfade still fades it out and releases it.
            if (_bgm != null) _bgm.FadeOut(fadetime);
        }
        public void FadeInBGM(SoundSource newSoundSource, bool loop, float fadetime)
        {
            if (newSoundSource == null)
                return;

            if (_bgm == null)
            {
                // With no current BGM the new source fades in directly and becomes _bgm.
                // Otherwise it crossfades with fadetime used for both fade-out and fade-in.
                newSoundSource.volume = 0;
                newSoundSource.loop = loop;
                newSoundSource.Play();
                _bgm = newSoundSource;

                this.StopAllCoroutines();
                // FadeIn sets the volume to 0 and calls Play again itself, then raises the volume
                // on a coroutine owned by the source.
                newSoundSource.FadeIn(fadetime);
            }
            else
            {
                this.CrossFadeBGM(newSoundSource, loop, fadetime, 0.0f, fadetime);
            }
        }
        //---------------
        private string GetString(EAudioGroup eAudioGroup)
        {
            string rt = string.Empty;
            // Maps each group to its exposed mixer parameter name. Every volume setter and getter,
            // and ClearResult, goes through this map, so a parameter renamed in the mixer must be
            // renamed here too.
            switch (eAudioGroup)
            {
                case EAudioGroup.Master: rt = "MasterVolume"; break;
                case EAudioGroup.Music: rt = "MusicVolume"; break;
                case EAudioGroup.Sound: rt = "SoundVolume"; break;
                case EAudioGroup.Player: rt = "PlayerVolume"; break;
                case EAudioGroup.PlayerRotor: rt = "PlayerRotorVolume"; break;
                case EAudioGroup.PlayerBooster: rt = "PlayerBoosterVolume"; break;
                case EAudioGroup.PlayerWeaponFire: rt = "PlayerWeaponFireVolume"; break;
                case EAudioGroup.PlayerWeaponHit: rt = "PlayerWeaponHitVolume"; break;
                case EAudioGroup.PlayerEnvHit: rt = "PlayerEnvHitVolume"; break;
                case EAudioGroup.PlayerState: rt = "PlayerStateVolume"; break;
                case EAudioGroup.Unit: rt = "UnitVolume"; break;
                case EAudioGroup.UnitState: rt = "UnitStateVolume"; break;
                case EAudioGroup.UnitWeaponFire: rt = "UnitWeaponFireVolume"; break;
                case EAudioGroup.UnitWeaponHit: rt = "UnitWeaponHitVolume"; break;
                case EAudioGroup.UI: rt = "UIVolume"; break;
                case EAudioGroup.EffPitchShifter: rt = "EffPitchShifterVolume"; break;
            }
            return rt;
        }


        public void CrossFadeInAudioClip(string path, bool loop, float fadeOutTime, float delayTime, float fadeIntime)
        {
            //Load해서 AudioSource를 받아온다
            SoundSource newSoundSource = this.GetSound(path, EAudioGroup.Music, loop, false, false);
            // If the clip fails to load, nothing happens and the current music keeps playing.
            if (newSoundSource != null)
            {
                newSoundSource.loop = loop;
                this.StopAllCoroutines();
                this.StartCoroutine(this.ProcessCrossFade(_bgm, newSoundSource, fadeOutTime, delayTime, fadeIntime));
            }
        }

        /// <summary>
        /// Lowers src by one Utility.IncrementTowards step per frame until it reaches 0, then stops
        /// and releases it and waits delayTime. It then starts dest, makes it _bgm and raises it to
        /// 1. Sources from GetSound start at volume 1, so the fade-in loop only does work when dest
        /// was lowered beforehand.
        /// </summary>
        private IEnumerator ProcessCrossFade(SoundSource src, SoundSource dest, float fadeOutTime, float delayTime, float fadeIntime)
        {
            if (src != null)
            {
                while (src.volume > 0.0f)
                {
                    src.volume = Utility.IncrementTowards(src.volume, 0.0f, fadeOutTime);
                    yield return null;
                }
            }
            if (src != null) src.StopAndRelease();
            yield return new WaitForSeconds(delayTime);

            if (dest == null)
                yield break;

            dest.Play();
            _bgm = dest;
            if (dest.HaveSource == true)
            {
                // while (dest) uses Unity's destroyed-object check, so the loop ends if dest is
                // destroyed during the fade.
                while (dest)
                {
                    if (dest.volume < 1.0f)
                    {
                        dest.volume = Utility.IncrementTowards(dest.volume, 1.0f, fadeIntime);
                        yield return null;
                    }
                    else
                        yield break;
                }
            }
        }

        /// <summary>
        /// Plays a one-off clip over the current music. dest is loaded on the Music group, made
        /// non-looping and silent, and ProcessSubPlayBGM does the dip and the restore; _bgm is not
        /// replaced.
        /// </summary>
        public void SubPlayBGMAudioClip(float targetVolume, float fadeOutTime, float delay, string path, float fadeInTime)
        {
            SoundSource dest = GetSound(path, EAudioGroup.Music, false, false, false);
            if (dest != null)
            {
                dest.loop = false;
                dest.volume = 0;

                this.StopAllCoroutines();
                this.StartCoroutine(this.ProcessSubPlayBGM(_bgm, targetVolume, fadeOutTime, delay, dest, fadeInTime));
            }
        }

        /// <summary>
        /// Dips src to targetVolume while dest plays once, then brings src back to full. src may
        /// be null, and the first phase ends when dest's volume reaches 1.
        /// </summary>
        private IEnumerator ProcessSubPlayBGM(SoundSource src, float targetVolume, float fadeOutTime, float delay, SoundSource dest, float fadeInTime)
        {
            float timeOut = 0.0f;
            float timeIn = 0.0f;
            float initialVolume = src != null ? src.volume : 0.0f;
            float elapsedTime = 0.0f;
            while (dest.volume < 1.0f)
            {
                // src moves from its starting volume toward targetVolume over fadeOutTime, but
                // only while it is above 0.1. For example, with a start of 1, a target of 0.3 and
                // fadeOutTime 2, one second in gives 0.65.
                if (src != null && src.volume > 0.1f)
                {
                    src.volume = Mathf.Lerp(initialVolume, targetVolume, timeOut / fadeOutTime);
                    timeOut += Time.deltaTime;
                }

                // dest starts only after delay seconds, then rises linearly over fadeInTime. Its
                // reaching 1 ends this loop even if src has not yet reached targetVolume.
                if (elapsedTime >= delay)
                {
                    if (dest.isPlaying == false)
                    {
                        dest.loop = false;
                        dest.PlayOneShot();
                    }

                    dest.volume = Mathf.Lerp(0.0f, 1.0f, timeIn / fadeInTime);
                    timeIn += Time.deltaTime;
                }
                elapsedTime += Time.deltaTime;
                yield return null;
            }

            // Waits for the one-shot clip to finish and releases it before restoring src.
            while (dest.isPlaying == true)
                yield return null;

            dest.StopAndRelease();

            // src goes back up using fadeInTime, the same time used for dest's fade-in.
            while (src != null && src.volume < 1.0f)
            {
                src.volume = Utility.IncrementTowards(src.volume, 1.0f, fadeInTime);
                yield return null;
            }
        }

        /// <summary>
        /// Three-step change. The current music fades out while sub1 (non-looping) fades in after
        /// subDelay. sub1 plays to its end, and after nextDelay sub2 (looping) starts and fades in
        /// as the new music. Both clips are loaded up front, and the transition starts only if both
        /// loaded.
        /// </summary>
        public void CrossFadeAudioClip(float fadeOut, float subDelay, string subAudioPath, float subFadeInTime, float nextDelay, string nextAudioPath, float fadeInTime)
        {
            SoundSource sub1 = this.GetSound(subAudioPath, EAudioGroup.Music, false, false, false);
            SoundSource sub2 = this.GetSound(nextAudioPath, EAudioGroup.Music, true, false, false);

            if (sub1 != null && sub2 != null)
            {
                sub1.volume = 0;
                sub2.volume = 0;

                this.StopAllCoroutines();
                this.StartCoroutine(this.ActuallyCrossFade(_bgm, fadeOut, subDelay, sub1, subFadeInTime, nextDelay, sub2, fadeInTime));
            }
        }

        private IEnumerator ActuallyCrossFade(SoundSource bgm, float fadeOut, float subDelay, SoundSource sub1, float subFadeInTime, float nextDelay, SoundSource sub2, float fadeInTime)
        {
            float tIn = 0.0f;
            float elapsedTime = 0.0f;

            if (sub1 != null)
            {
                // Phase one ends when sub1 reaches volume 1, not when bgm reaches 0, so bgm can be
                // released while it is still partly audible.
                while (sub1.volume < 1.0f)
                {
                    // bgm is null when no BGM is playing.
                    if (bgm != null) bgm.volume = Utility.IncrementTowards(bgm.volume, 0.0f, fadeOut);

                    if (elapsedTime >= subDelay)
                    {
                        if (sub1.isPlaying == false)
                        {
                            sub1.loop = false;
                            sub1.PlayOneShot();
                        }

                        sub1.volume = Mathf.Lerp(0.0f, 1.0f, tIn / subFadeInTime);
                        tIn += Time.deltaTime;
                    }

                    elapsedTime += Time.deltaTime;
                    yield return null;
                }
            }

            if (bgm != null) bgm.StopAndRelease();
            // sub1 is tracked as _bgm while it plays, so a transition started meanwhile fades it
            // out.
            this._bgm = sub1;

            while (sub1.isPlaying == true)
                yield return null;

            // nextDelay is the gap after sub1 has finished; sub1 is released only once that gap is
            // over.
            yield return new WaitForSeconds(nextDelay);

            sub1.StopAndRelease();

            this._bgm = sub2;
            // sub2 was loaded at volume 0, so its fade-in starts from silence.
            sub2.Play();

            while (sub2.volume < 1.0f)
            {
                sub2.volume = Utility.IncrementTowards(sub2.volume, 1.0f, fadeInTime);
                yield return null;
            }

            // sub2 already became _bgm before its fade-in began.
            this._bgm = sub2;
        }

        //-----------------------------------------------------------------
    }
}
