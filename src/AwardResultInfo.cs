namespace TELRATO
{
    //5/28 성능 최적화 (객체 생성을 줄이기 위해 묶음단위로 처리함.)
    public class AwardResultInfo
    {
        
            /// <summary>
            /// Holds one drawn award: its type, value and count together.
            /// </summary>
            public int awardType;
            public int awardValue;
            public int AwardValueCount;


    }
}
