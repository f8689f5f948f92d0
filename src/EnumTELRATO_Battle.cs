/*
 * Declares the battle enums: terrain-check pocket kinds, unit indicator shapes, status effects,
 * out-of-range handling, part kinds, takeoff type and state, and teams.
 */
using UnityEngine;
using TELRATO.Contents;
using TELRATO;

namespace TELRATO
{
    //지형 체크할 Pocket
    public enum EPocketType
    {
        Common,
        Module,
        Weapon,

        /// <summary>
        /// Count is 3, one past Weapon (2), so it equals the number of pockets before it and can
        /// size arrays indexed by them.
        /// </summary>
        Count,
    }

    public enum EUnitIndicator
    {
        None,               // 없음, 주로 몬스터용
        Tri,                // 삼각형, 주로 아군
        Rect,               // 사각형, 주로 적군
        Hex,                // 육각형, 주로 중립
    }

    public enum EStatusEffectType
    { 
        eMovementStun,
        eAttkStun,
    }

    public enum EOutRangeProcess
    { 
        /// <summary>
        /// Clear starts at 1, so an unset field of this type holds 0, which is not a named member.
        /// </summary>
        Clear = 1,
        Explosion,
        GravityClear,
        GravityExplosion,   
    }

    public enum EPartsType
    { 
        None = 0,
        Weapon,
        Radar,
        Booster,
    }

    public enum ETakeoffType
    {
        Helicopter,
        Aircraft,
    }

    public enum ETakeoffState
    {
        Normal,
        IsGround,
        IsAutoTakeOff,
    }

    public enum ETeam
    {
        Unknown = 0,
        Team1 = 1,
        Team2,
        Team3,
        Team4,
        Team5,
        Team6,
        Team7,
        Team8,
        Team9,
    }

}
