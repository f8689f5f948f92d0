/*
 * Holds a scene's background music, configured in the inspector. PlayerMusic applies the music
 * volume option and, when bOnlyImmediate is true, plays the assigned prefab by name on the Music
 * group. It caches the returned source so that Stop can halt it later.
 */
using UnityEngine;

namespace TELRATO
{
    [System.Serializable]
    public class SceneMusic
    {
        [SerializeField]
        private GameObject _MusicPrefab;

        private SoundSource _soundSourceCache;

        public void PlayerMusic(bool bOnlyImmediate)
        {
            Singleton<SoundManager>.instance.SetVolumePer(EAudioGroup.Music, Singleton<OptionMgr>.instance.MusicVolume);

            // The music volume is applied even when nothing is played.
            if (bOnlyImmediate == true && _MusicPrefab != null)
            {
                _soundSourceCache = Singleton<SoundManager>.instance.Play(_MusicPrefab.name, EAudioGroup.Music, true, false);
            }
        }

        public void Stop()
        {
            if (_soundSourceCache != null)
                _soundSourceCache.Stop();
        }
    }
}
