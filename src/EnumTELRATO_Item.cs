using UnityEngine;

namespace TELRATO
{
    public enum EShieldState
    {
        None,

        RegenCoolTime,
        Charge,

        Destory,
    }

    public enum EShieldRegenType
    {
        NotRegen,
        Regen,
    }

    public enum EShieldRegenCondition
    {
        AutoRegen,      // 0, 자동 충전만
        ManualRegen,    // 1, 수동 특정 키 입력시만
        BothRegen,      // 2, 자동 && 수동
    }
        
    /// <summary>
    /// EMoveStateLR, EMoveStateFB, eTurnState and eMoveStateUD all use 0 for None, so a
    /// default-initialized field means no movement on that axis.
    /// </summary>
    public enum EMoveStateLR // 좌우
    {
        None,
        MoveLeft,
        MoveRight,
    }
    public enum EMoveStateFB // 앞뒤
    {
        None,
        MoveForward,
        MoveBackward,
    }

    public enum eTurnState
    {
        None,
        TurnLeft,
        TurnRight,
    }

    public enum eMoveStateUD
    {
        None,
        MoveUp,
        MoveDown,
    }

    /// <summary>
    /// Has no None member; the default value 0 is Left.
    /// </summary>
    public enum eDirection
    {
        Left,
        Right,
    }

    public enum eMoveDodge
    {
        None,
        Acceleration,
        DeAcceleration,
    }
    public enum EMoveDirection
    {
        eFiexed,    // 고정, 
        eForward,   // direction이 zero(예, right > left = zero, forward > backward = zero) 경우, 현재 roll과 동일    small 무장상용  
        eLeft,      // direction이 zero 경우, 현재 value 유지
        eRight,     // direction 이 zero(예, 방향키 up+down = zero) 경우 roll = 0    large   연습장 용도(1인전용), 로그라이크 게임에서는 모바일 환경에서 사용하기 적합하지 않음.
                    // 외부(케릭터 컨트롤러)에서 속도를 지정하는 방식이므로 에디터용도로는 매우 부적합
        eDirection, // 방향, auto는 아니고 이동 입력이 없을 경우 현재 방향을 그대로 유지
    }
}
