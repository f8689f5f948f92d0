using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace TELRATO.Tests
{
    // in-stage feedback: the radar's detector, weapon sounds in their mixer group, camera shake,
    // volumes, vibration requests.
    public class FeedbackTest : GameTest
    {
        [Fact]
        public void RadarSeesEnemiesInRangeAndTheGunSoundsInItsGroup()
        {
            User user = Stage.Load();
            RadarData radar = user._radarMgr._radarData;
            List<Unit> tanks = Campaign.Enemies().ConvertAll(u => (Unit)u);
            NonPlayerUnit near = Stage.Enemy(91001001, radar._fRadarRadius * 0.5f);
            NonPlayerUnit far = Stage.Enemy(91002001, radar._fRadarRadius * 1.2f);
            NonPlayerUnit high = Stage.Enemy(91002001, radar._fRadarRadius * 0.5f);
            high.transform.position += Vector3.up * radar._fRadarHeight;

            // The radar display starts the detector and takes who enters and leaves.
            var seen = new List<Unit>();
            Detector detector = user._radarMgr._Detector;
            detector._OnEnter += u => seen.Add(u);
            detector._OnExit += u => seen.Remove(u);
            TSingleton<ContentsManager>.instance._radarUI.Show();
            Stage.Run(12);
            // The scene's tanks, in range ahead, and the near one.
            Assert.Equal(tanks.Append(near), seen);
            // It shows the enemy as an enemy dot, and tracks an enemy missile taken again from the pool (it keeps the
            // weapon data it was fired with).
            RadarUI radarUI = TSingleton<ContentsManager>.instance._radarUI.Radar;
            Assert.Same(UIManager.instance._uiResources._spriteEnemyRadarPoint[0], radarUI.GetComponentInChildren<UnityEngine.UI.Image>().sprite);
            ProjectileMissile missile = new GameObject("Missile").AddComponent<ProjectileMissile>();
            missile._weaponBaseData._eWeaponType = EWeaponType.MissileAirToAir;
            ProjectileFactory.CreateProjectile(missile.gameObject, EWeaponType.MissileAirToAir, near.teamEnum);
            Assert.True(Screens.Field<Dictionary<int, RadarUI.ScanData>>(radarUI, "_dataCache").ContainsKey(missile.GetInstanceID()));

            // Within radar height, flown into range: it enters.
            high.transform.position = near.transform.position + Vector3.up * radar._fRadarHeight * 0.4f;
            Stage.Run(12);
            Assert.Equal(tanks.Append(near).Append(high), seen);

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
            Assert.Equal(tanks.Append(near), seen);
        }

        // A gun round hitting an enemy plays its ammo's explosion camera effect: the shake its table
        // names turns the view by at most the shake's rotation intensity, for the shake's time; the
        // hit plays the "Metal" sound in the player's weapon-hit mixer group.
        [Fact]
        public void AHitShakesTheCameraAsItsTableSaysAndPlaysItsSoundInItsGroup()
        {
            User user = Stage.Load();
            NonPlayerUnit tank = Stage.Enemy(91001001, 80f);
            int hp = tank.hp;
            AmmoData ammo = user._weaponManager._listWeapon[0].ammoData;
            CameraEffectElem effect = TableManager.instance.cameramanager.FindIndex(ammo._ExplosionCameraEffectIndex);
            CameraShakeElem shake = TableManager.instance.camerashakemanager.FindIndex(effect.ShakeId);
            string sound = TableManager.instance.terrainTextureAttributeTable.Find("Metal").Sound;
            CameraBase camera = CameraManager._Instance.CurrentCamera;

            // Firing alone neither shakes the view nor sounds the hit.
            UnityEngine.Input.SetKey(KeyCode.Space, true);
            Stage.Run(1);
            UnityEngine.Input.SetKey(KeyCode.Space, false);
            Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, camera.additionalRot), 3);
            Assert.DoesNotContain(Resources.FindObjectsOfTypeAll<AudioSource>(), a => a.name == sound);

            for (int i = 0; i < 60 && tank.hp == hp; i++) Stage.Run(1);
            Assert.True(tank.hp < hp);
            Assert.InRange(Quaternion.Angle(Quaternion.identity, camera.additionalRot), 0.0001f, shake.IntensityRot * 1.8f);
            AudioSource hit = Resources.FindObjectsOfTypeAll<AudioSource>().Single(a => a.name == sound);
            Assert.Same(SoundManager.instance._audioMixerGroup[(int)EAudioGroup.PlayerWeaponHit], hit.outputAudioMixerGroup);

            // It keeps shaking until the shake's time has passed, then stops.
            Stage.Run(Mathf.RoundToInt(shake.Time * 60f) - 5);
            Quaternion shaking = camera.additionalRot;
            Stage.Run(1);
            Assert.NotEqual(shaking, camera.additionalRot);
            Stage.Run(6);
            Quaternion stopped = camera.additionalRot;
            Stage.Run(10);
            Assert.Equal(stopped, camera.additionalRot);
        }

        // The aim assist's state change plays the stage camera's aim-assist effect (AimAssist.SetState): its zoom
        // (table_CameraZoom) narrows the field of view; the next change widens it back to the camera's own.
        [Fact]
        public void AimAssistZoomsTheViewInAndOut()
        {
            Stage.Load();
            CameraBase camera = CameraManager._Instance.CurrentCamera;
            camera.PlayEffect(camera.EffectAimAssist);
            Stage.Run(30);
            Assert.Equal(TableManager.instance.camerazoommanager.FindIndex(1).TargetFov, Camera.main.fieldOfView);
            camera.PlayEffect(camera.EffectAimAssist);
            Stage.Run(30);
            Assert.Equal(camera.BaseFov, Camera.main.fieldOfView);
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
