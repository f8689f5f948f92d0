using UnityEngine;

namespace TELRATO
{
    public enum EMissionComplateType
    {
        None,
        Check,      // !fail
        Fail,
        Success,    // bSpecial
    }

    public enum EMissionNumberType
    {
        None,
        Numberic,   // 숫자로만
        NumbericProgress,   // 숫자와 진행도
        CountUpTime,        // 시간 증가 알람
        CountDownTime,      // 시간 차감 알람
    }

    /// <summary>
    /// Starts at 1, so TargetSurplusSurvival is 9. The default value 0 names no mission type, and
    /// new types belong at the end.
    /// </summary>
    public enum EMissionType
    {
        TargetKill = 1, // 타겟 킬
        TargetSurvival, // 타겟 survival
        TargetPositionArrival, // 지정위치 도착
        ItemAcquisition, // 아이템 획득
        TimeLimit, // 제한시간
        PrimaryTimeLimit, // 제한시간 Primary
        MaintainHull, // 선체유지
        TargetOverKill, // 타겟 Overkill 체크
        TargetSurplusSurvival, // 타겟 Surplus 체크
    }
}
