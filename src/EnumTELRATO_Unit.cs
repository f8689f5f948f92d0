using TELRATO;
using TELRATO.Contents;
using UnityEngine;

namespace TELRATO
{
    public enum EUnitControlType
    {
        ePlayerControl,
        eNonPlayerControl,
    }

    public enum EMovementType
    {
        None,
        Ground,
        Naval,      // Naval 항해시 무기 조준 방식 변경
        Aerial,
    }

    public enum EMovementState
    {
        eIdle,
        eMove,
        eArrived,
        eRotate,
        eLookAtTargetMove,   // 조향에 관계없이 eCustomized에 또 다른 목적지 제시   -> 엘리베이터생각
    }

    // 파츠가 바뀌었을 때, Remodeling : 모양만 바꿈, ReInitiate : 처음부터 다시 생성
    public enum EReInitiateType
    { 
        eNone,          // 변화 없음
        eEveryThing,    // 모두 다시 생성
        eBuildOnly,     // 빌드만 생성, 유저가 보게될 객체
    }

    public enum EMovePointType
    { 
        None,       // 둘 다 자유
        PicthFix,   // 고도만 지정
        YawFix,     // 방위각만 지정
        AllFix,     // 고도, 방위각 둘 다 지정
    }

    /// <summary>
    /// DepthLow1–4 are 1–4 and DepthHigh1–4 are 5–8, with DepthSame at 0. DepthDown and DepthUp
    /// follow at 9 and 10. Inserting a level shifts all of these.
    /// </summary>
    public enum ETreeGuideLine
    {
        DepthSame,      // 자신과 같은 depth
        DepthLow1,      // 한단계 아래 -> depthHigh 
        DepthLow2,
        DepthLow3,
        DepthLow4,      //  ->그냥 한번에 꺾어짐...
        DepthHigh1,     // 한단계 위
        DepthHigh2,
        DepthHigh3,
        DepthHigh4,     // ->그냥 한번에 꺾어짐...
        DepthDown,
        DepthUp,
    }
}
