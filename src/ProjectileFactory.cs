/*
 * Prepares a pooled or new game object as a projectile and registers it with ProjectileManager. An
 * existing Projectile component is reused; otherwise the weapon type picks which subclass to add.
 * Team is set and the projectile reset before registration, and flares are added to a separate
 * flare list. The second overload reads the weapon type from WeaponBaseData.
 */
using UnityEngine;

namespace TELRATO
{
    public class ProjectileFactory
    {
        public static Projectile CreateProjectile(GameObject projectileObj, EWeaponType eType, ETeam team)
        {
            if (null == projectileObj)
            {
                Debug.LogError("projectileObj 이 Null 입니다.");
            }

            // When a Projectile component is already attached, it is kept as is, so eType only
            // selects the subclass for objects that carry none.
            Projectile projectile = projectileObj.GetComponent<Projectile>();

            if (null == projectile)
            {
                switch (eType)
                {
                    case EWeaponType.Bullet:
                        projectile = projectileObj.AddComponent<ProjectileBullet>();
                        break;
                    case EWeaponType.Rocket:
                        projectile = projectileObj.AddComponent<ProjectileRocket>();
                        break;
                    case EWeaponType.MissileAirToGround:
                    // Both air-to-ground and air-to-air missiles use ProjectileMissile.
                    case EWeaponType.MissileAirToAir:
                        projectile = projectileObj.AddComponent<ProjectileMissile>();
                        break;
                    case EWeaponType.MissileAirToShip:
                        projectile = projectileObj.AddComponent<ProjectileAntiShip>();
                        break;
                    case EWeaponType.Bomb:
                        projectile = projectileObj.AddComponent<ProjectileBomb>();
                        break;
                    case EWeaponType.LaserBeam:
                        projectile = projectileObj.AddComponent<ProjectileLaserBeam>();
                        break;
                    case EWeaponType.FlakCannon:
                        projectile = projectileObj.AddComponent<ProjectileFlakCannon>();
                        break;                    
                   // Any other type, including Flare, gets ProjectileBullet when no component is
                   // attached.
                   default:
                        projectile = projectileObj.AddComponent<ProjectileBullet>();
                        break;
                }
            }

            // Team is assigned before Reset and before registration with the manager.
            projectile._team = team;
            projectile.Reset();

            // Flares are registered through AddFlare and every other type through AddProjectile.
            if (eType == EWeaponType.Flare)
            {
                ProjectileManager.instance.AddFlare(projectile);
            }
            else
            {
                ProjectileManager.instance.AddProjectile(projectile);
            }

            return projectile;
        }

        public static Projectile CreateProjectile(GameObject projectileObj, WeaponBaseData data, ETeam team)
        {
            return CreateProjectile(projectileObj, data._eWeaponType, team);
        }
    }
}
