namespace TELRATO.AI
{
    /// <summary>
    /// Skill 행동의 조건을 체크하는 클래스입니다.
    /// </summary>
    public class PerformSkillCondition : PerformCondition
    {
        /// <summary>
        /// Always true: skills have no extra condition here.
        /// </summary>
        public override bool Check(AIAgent agent)
        {
            return true;
        }
    }
}
