namespace TELRATO.AI
{
    /// <summary>
    /// Attack 행동의 조건을 체크하는 클래스입니다.
    /// </summary>
    public class PerformAttackCondition : PerformCondition
    {
        /// <summary>
        /// Always true: attacks have no extra condition here.
        /// </summary>
        public override bool Check(AIAgent agent)
        {
            return true;
        }
    }
}
