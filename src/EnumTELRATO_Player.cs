/*
 * Declares unit attribute flags, each a distinct power of two that can be combined with |, and
 * unit types whose values are grouped by hundreds.
 */
using UnityEngine;

namespace TELRATO 
{
    public enum EUnitTypeAttribute
    { 
        AIR             = 1 << 12,
        GROUND          = 1 << 13,
        /// <summary>
        /// SEA is 4096 + 8192 = 12288, so it contains both the AIR and the GROUND bit.
        /// </summary>
        SEA             = AIR+GROUND,

        MOVE_ABLE        = 1 << 8,
        IM_MOVE_ABLE     = 1 << 9,
    }

    // 유닛 타입
    public enum EUnitType
    {
        Helicopter  = 101,
        Airplane    = 102,
        Drone       = 103,

        Infantry        = 201,
        LightVehicle    = 202,
        HeavyVehicle    = 203,
        Turret          = 204,
        Structure       = 205,

        LightNavalShip  = 301,
        HeavyNavalShip  = 302,

        NavalTurretWeaponA = 311,
        NavalTurretWeaponB = 312,
        NavalTurretWeaponC = 313,

        Spawner         = 401,
        SquadLeader     = 501,
        Train           = 601,
    }
}
