using TELRATO.FSM;

namespace TELRATO.AI
{
    /// <summary>
    /// Perform 행동의 조건을 체크하는 클래스입니다.
    /// </summary>
    public abstract class PerformCondition
    {
        /// <summary>
        /// Action이 조건을 만족하는지 체크합니다.
        /// </summary>
        public abstract bool Check(AIAgent agent);
    }
}
