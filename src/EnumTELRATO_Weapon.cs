using TELRATO;
using TELRATO.Contents;
using UnityEngine;

namespace TELRATO
{
    public enum EProjectileType
    {
        Bullet,
        LaserBeam,
        Cannon,
        Flare,
        AntiShip,
    }

    public enum EWeaponActionType
    {
        eNormal, // 기존방식
        ePrearrange, // 예약방식
        ePrearrangeFixed, // 예약방식2, 조준선이 타겟-> 타겟
        /// <summary>
        /// eMax is 3, the count of action types above it; it has to stay last to keep that meaning.
        /// </summary>
        eMax,
    }

    public enum ESpecialTargetAttackType
    {
        eFullForcedTarget,  // 무조건 해당 객체만 타겟으로 한정
        eSemiForcedTarget,  // 해당 객체를 최우선시하고 일정시간, 일정거리 넘어가면 기본타겟 선정모드로 돌아감
    }

    //무기버튼 상태
    public enum EWeaponButtonState
    {
        Normal,         //발사불가상태(손 뗀 상태)
        Down,           //버튼을 누른 상태(쿨타임은 off)
        AmmoEmpty,		//버튼normal상태인데 탄이 없는상태(쿨타임)	//replacing 경우에는 무조건 이 쿨타임(cooltime 상태로)
        AmmoEmpty_Down,	//버튼이 누른상태인데 탄이 없어서 장전을 해야함(쿨타임)
        ReLoad			//장전이 되고 있는 상태
    }

    /// <summary>
    /// The tens digit groups families: 1x bullets, 2x rockets, 3x missiles, then 41, 51 and 61 for
    /// single kinds. None is 0, so the default value reads as no weapon.
    /// </summary>
    public enum EWeaponType
    {
        None                 = 0,

        Bullet               = 11,
        AutoBullet           = 12,

        Rocket               = 21,
        FlakCannon           = 22, //간이 로켓

        MissileAirToGround   = 31,
        MissileAirToAir      = 32,
        MissileAirToShip     = 33,

        Flare                = 41, // 채프, 적의 heat-seeking 미사일을 유도
        Bomb                 = 51,
        LaserBeam            = 61,
        Max,

    }
    public enum EWeaponIconType
    {
        gun,
        rocket,
        missile,
    }

    public enum EReloadUseType
    {
        ReloadFire,  // 예약
        FinishFire,  // 완료
    }

    public enum EReloadCondition
    {
        None,    // 기본, type에 맞게 체크
        Empty,   // 탄 없을때
        Release, // 버튼 땠을 때,
    }
}
