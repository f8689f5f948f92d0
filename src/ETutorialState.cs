using UnityEngine;

namespace TELRATO
{
    public enum ETutorialState
    {
        Adjust = 0,                 // 0 - time 조절 관련
        StartCutScene,              // 1 - StartCutScene Sound
        TakeoffDialog,              // 2 - 대사1 : 이륙
        Takeoff,                    // 3 - 대미지 1 - 이륙
        CameraControlDialog,        // 4 - 대사2 : 시선 회전
        CameraControl,              // 5 - 대미지 2 - 방향키 (미터 입력 처리 150 -> 연속 적 타겟 2개, 각각 영상 재생)
        RightMoveControlDialog,     // 6 - 대사3 : 우측 이동
        RightMoveControl,           // 7 - 대미지 3 - A버튼(연속 적 타겟 2개, 각각 영상 재생)
        LeftMoveControlDialog,      // 8 - 대사4 : 좌측 이동
        LeftMoveControl,            // 9 - 대미지 4 - D버튼(연속 적 타겟 2개, 각각 영상 재생)
        RiseControlDialog,          // 10 - 대사5 : 상승
        RiseControl,                // 11 - 대미지 5 - W버튼(연속 적 타겟 2개, 각각 영상 재생)
        /// <summary>
        /// DescentControl has no comment but takes 12, which is why the numbered comments jump from
        /// 11 to 13. Those numbers track the implicit values, so inserting a state shifts every
        /// later value and leaves the comments wrong.
        /// </summary>
        DescentControl,
        AnalogControlDialog,        // 13 - 대사6 : 하강
        AnalogControl,              // 14 - 대미지 6 - S버튼(연속 적 타겟 2개, 각각 영상 재생)
        MoveDialog,                 // 15 - 대사7 : 이동
        Move,                       // 16 - 대미지 7 - 우픽 근처 이동
        BattleCutScene,             // 17 - 전투 돌입 사운드
        BattleControlDialog,        // 18 - 대사8 : 사격
        BattleControl,              // 19 - 일반 센트리 각각 
    }
}
