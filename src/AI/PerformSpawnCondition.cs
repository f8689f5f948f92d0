namespace TELRATO.AI
{
    /// <summary>
    /// Spawn 행동의 조건을 체크하는 클래스입니다.
    /// </summary>
    public class PerformSpawnCondition : PerformCondition
    {
        /// <summary>
        /// Always true: spawning has no extra condition here.
        /// </summary>
        public override bool Check(AIAgent agent)
        {
            return true;
        }
    }
}
