using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace TELRATO.Tests
{
    // J25: in-stage feedback: the radar's detector, weapon sounds in their mixer group, camera shake,
    // volumes, vibration requests.
    public class FeedbackTest : GameTest
    {
        [Fact]
        public void RadarSeesEnemiesInRangeAndTheGunSoundsInItsGroup()
        {
            User user = Stage.Load();
            RadarData radar = user._radarMgr._radarData;
            NonPlayerUnit near = Stage.Enemy(91001001, radar._fRadarRadius * 0.5f);
            NonPlayerUnit far = Stage.Enemy(91002001, radar._fRadarRadius * 1.2f);
            NonPlayerUnit high = Stage.Enemy(91002001, radar._fRadarRadius * 0.5f);
            high.transform.position += Vector3.up * radar._fRadarHeight;

            // The radar display starts the detector and takes who enters and leaves.
            var seen = new List<Unit>();
            Detector detector = user._radarMgr._Detector;
            detector._OnEnter += u => seen.Add(u);
            detector._OnExit += u => seen.Remove(u);
            detector.InitRadarUI(true);
            Stage.Run(12);
            Assert.Equal(new Unit[] { near }, seen);

            // Within radar height, flown into range: it enters.
            high.transform.position = near.transform.position + Vector3.up * radar._fRadarHeight * 0.4f;
            Stage.Run(12);
            Assert.Equal(new Unit[] { near, high }, seen);

            // Firing the gun plays its sound in the player's weapon-fire mixer group.
            AudioSource gunSound = Object.FindObjectsOfType<AudioSource>().Single(a => a.name == "sound_Gun01");
            Assert.Null(gunSound.outputAudioMixerGroup);
            UnityEngine.Input.SetKey(KeyCode.Space, true);
            Stage.Run(10);
            UnityEngine.Input.SetKey(KeyCode.Space, false);
            Assert.Same(SoundManager.instance._audioMixerGroup[(int)EAudioGroup.PlayerWeaponFire], gunSound.outputAudioMixerGroup);

            // Flown out of range: it leaves.
            high.transform.position = far.transform.position;
            Stage.Run(12);
            Assert.Equal(new Unit[] { near }, seen);
        }

        // A camera effect's shake turns the view by at most its table's rotation intensity, for its
        // table's time, then stops.
        [Fact]
        public void CameraShakeFollowsItsTable()
        {
            Stage.Load();
            CameraEffectElem effect = TableManager.instance.cameramanager.FindIndex(1);
            CameraShakeElem shake = TableManager.instance.camerashakemanager.FindIndex(effect.ShakeId);
            CameraBase camera = CameraManager._Instance.CurrentCamera;
            Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, camera.additionalRot), 3);

            camera.PlayEffect(effect.Index);
            Stage.Run(1);
            float turned = Quaternion.Angle(Quaternion.identity, camera.additionalRot);
            Assert.InRange(turned, 0.0001f, shake.IntensityRot * 1.8f);

            Stage.Run(Mathf.CeilToInt(shake.Time * 60f) + 2);
            Quaternion stopped = camera.additionalRot;
            Stage.Run(10);
            Assert.Equal(stopped, camera.additionalRot);
        }

        // The volume option maps 0..100 percent onto the mixer's -20..0 dB, and 0 to silence (-80 dB).
        [Fact]
        public void VolumeOptionSetsTheMixerGroup()
        {
            Stage.Load();
            SoundManager.instance.SetVolumePer(EAudioGroup.Sound, 50f);
            Assert.Equal(-10f, SoundManager.instance.GetVolume(EAudioGroup.Sound), 3);
            SoundManager.instance.SetVolumePer(EAudioGroup.Sound, 100f);
            Assert.Equal(0f, SoundManager.instance.GetVolume(EAudioGroup.Sound), 3);
            SoundManager.instance.SetVolumePer(EAudioGroup.Sound, 0f);
            Assert.Equal(-80f, SoundManager.instance.GetVolume(EAudioGroup.Sound), 3);
        }

        // Vibration requests play by the table's priority: a lower one is dropped (and clears the
        // priority), an unknown one clears it, and none plays with the option off.
        [Fact]
        public void VibrationRequestsFollowTheTablePriority()
        {
            Stage.Load();
            VibrationMgr vibration = VibrationMgr.instance;
            GameManager.instance.Vibrate = true;
            vibration.Priority = 0;

            vibration.Vibrate((int)Vibrations.EVibrationType.BeingHit);
            Assert.Equal(3, vibration.Priority);
            vibration.Vibrate(1);
            Assert.Equal(0, vibration.Priority);
            vibration.Vibrate(1);
            Assert.Equal(1, vibration.Priority);
            vibration.Vibrate(999);
            Assert.Equal(0, vibration.Priority);

            GameManager.instance.Vibrate = false;
            vibration.Vibrate((int)Vibrations.EVibrationType.BeingHit);
            Assert.Equal(0, vibration.Priority);
        }
    }
}
