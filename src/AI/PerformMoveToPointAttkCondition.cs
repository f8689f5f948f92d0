namespace TELRATO.AI
{
    /// <summary>
    /// PerformMoveToPointAttk 액션의 조건을 체크하는 클래스입니다.
    /// </summary>
    public class PerformMoveToPointAttkCondition : PerformCondition
    {
        /// <summary>
        /// Always true: this action has no extra condition here.
        /// </summary>
        public override bool Check(AIAgent agent)
        {
            return true;
        }
    }
}
