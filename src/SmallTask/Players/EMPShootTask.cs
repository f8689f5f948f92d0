/*
 * Fires an EMP projectile from a unit toward a point. The ammo entry is looked up once in the
 * constructor by the table's ammo set index. Start creates a rocket-type projectile from that
 * entry's resource path and places it at a socket of the unit's first bullet or auto-bullet
 * weapon. It then aims the projectile at the point, fires it with dummy weapon data, and attaches
 * an EMPTask and an explosion callback. PlayEMPEffect is that callback, and it reads radius,
 * duration and effect path from the list built in Start.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TELRATO.SmallTask.Players
{
    public class EMPShootTask : Task
    {
        private Unit _unit;
        private SkillEffectEMPData _tableData;
        private AmmoData _ammoData = null;
        private Vector3 _point = Vector3.zero;

        public EMPShootTask(Unit unit, Vector3 point, SkillEffectEMPData tableData)
        {
            _unit = unit;
            _point = point;
            _tableData = tableData;

            // Start depends on this lookup and does not repeat it.
            _ammoData = Singleton<TableManager>.instance.ammomanager.FindIndex( _tableData.AmmoSetIndex );
        }

        public override void Start()
        {
            GameObject _prefabGO = Singleton<ResourceManager>.instance.LoadResource<GameObject>(_ammoData._strResourcePath, true, true);
            Projectile proj = ProjectileFactory.CreateProjectile(_prefabGO, EWeaponType.Rocket, _unit.teamEnum);
            proj.Reset();

            bool isBullet = false;

            WeaponManager _weaponManager = _unit.GetComponent<WeaponManager>();
            // The loop stops at the first weapon whose type is Bullet or AutoBullet.
            for (int i = 0; i < _weaponManager._listWeapon.Count; ++i)
            {
                if (_weaponManager._listWeapon[i].weaponbasedata._eWeaponType == EWeaponType.Bullet ||
                    _weaponManager._listWeapon[i].weaponbasedata._eWeaponType == EWeaponType.AutoBullet)
                {
                    // Weapons with two or more sockets launch from the second socket, and the
                    // others from the first.
                    if (_weaponManager._listWeapon[i]._listSocket.Count > 1)
                    {
                        proj.transform.position = _weaponManager._listWeapon[i]._listSocket[1].Socket.position;
                        isBullet = true;
                        break;
                    }
                    else
                    {
                        proj.transform.position = _weaponManager._listWeapon[i]._listSocket[0].Socket.position;
                        isBullet = true;
                        break;
                    }
                }
            }


            proj.transform.LookAt(_point); //방향만 곧바로 조준하도록.
            proj.ShowFX();

            // Firing along proj.transform.forward uses the direction LookAt just set, so LookAt
            // must come first.
            proj.OnFire(Singleton<TableManager>.instance.weaponbasetable.GetDummyData(), _ammoData, _unit, proj.transform.position, proj.transform.forward, false, 0, 0, null);
            // All EMP values come from the same table row: effect time, type, shield power and
            // affected unit types.
            proj.AddTask(new EMPTask(_tableData.EffectTime, _tableData.EffectType, _tableData.ShieldAttackPower, _tableData.AffectUnitTypeList));
            // PlayEMPEffect reads entries back in this order: index 0 is the radius, 1 the
            // duration and 2 the effect path, so changing one side means changing the other.
            List<object> listObject = new List<object>();
            listObject.Add(_tableData.EffectRadius);
            listObject.Add(_tableData.EffectTime);
            listObject.Add(_tableData.FxPath);
            proj.SetAddExplosionEffect(PlayEMPEffect, listObject);
            Singleton<SoundManager>.instance.Play("sound_weapon_emp_fire", EAudioGroup.PlayerWeaponFire, false, true, proj.transform.position);
            _state = EState.Complete;
        }

        /// <summary>
        /// Has the shape SetAddExplosionEffect takes: the explosion position and the factor list.
        /// </summary>
        public static void PlayEMPEffect(Vector3 position, List<object> listFactor)
        {
            // A null list, or one with fewer than three entries, plays nothing.
            if (listFactor == null || listFactor.Count < 3)
            {
                return;
            }
            // These are unboxing casts, so each entry must hold exactly the type it is cast to.
            float fRadius = (float)listFactor[0];
            float fDurationTime = (float)listFactor[1];
            string widgetPath = (string)listFactor[2];
            GameObject fxGO = Singleton<ResourceManager>.instance.LoadResource<GameObject>(widgetPath, true, true);
            if (fxGO != null)
            {
                fxGO.transform.position = position;
                // Passing true includes inactive children, and each system's transform gets the
                // radius as a uniform scale: a radius of 3 gives (3, 3, 3).
                ParticleSystem[] pss = fxGO.GetComponentsInChildren<ParticleSystem>(true);
                for ( int i = 0; i < pss.Length; ++i)
                {
                    pss[i].transform.localScale = new Vector3( fRadius, fRadius, fRadius);
                }

                ParticleController particleController = fxGO.GetComponent<ParticleController>();
                // The effect lasts the EMP time passed in the list.
                particleController.SetLifeTime(fDurationTime);
                particleController.Reset();
                particleController.Play();
                Singleton<SoundManager>.instance.Play("sound_weaponHit_emp_terrain_02", EAudioGroup.PlayerWeaponHit, false, true, position);
            }
        }
    }
}
