namespace TELRATO
{
    public class CalculateExpResult
    {
        //친선전에서는 획득 경험치를 가지고갈 수 있으나 스테이지 클리어가 영향을 미치기에 문제가 발생
        //따라서 이 스크립트를 만들고 보상 획득 심플로직에서 이 스크립트를 호출하여
        //현재 경험치와 추가 경험치를 분리 처리함
        public int _TotalExp = 0; //총 경험치 보상량
        /// <summary>
        /// -1 marks a start value that has not been set, since 0 is a real amount.
        /// </summary>
        public int _StartExp = -1; //최대 경험치 보상량
    }
}
