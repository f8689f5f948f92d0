/*
 * Reports whether an enemy projectile aimed at this agent is already close enough to dodge, and
 * records that projectile as the dodge target.
 */
using UnityEngine;

namespace TELRATO.AI
{
    /// <summary>
    /// Dodge 행동의 조건을 체크하는 클래스입니다.
    /// </summary>
    public class PerformDodgeCondition : PerformCondition
    {
        public override bool Check(AIAgent agent)
        {
            var list = Singleton<ProjectileManager>.instance.GetEnemyProjectileList(agent.Owner.teamEnum);
            var listCount = list.Count;
            Projectile proj = null;

            // The first projectile in list order whose Target is the agent's transform and which
            // is strictly closer than HitDetectionRadius is stored in
            // PerformDodgeProperties.Target before returning true; otherwise nothing is written.
            for(int i = 0; i < listCount; ++i)
            {
                proj = list[i];
                if (proj.transform == null) continue;
                
                var distance = Vector3.Distance(proj.transform.position, agent.transform.position);
                if (proj.Target == agent.transform && agent.PerformDodgeProperties.HitDetectionRadius > distance)
                {
                    agent.PerformDodgeProperties.Target = proj.transform;
                    return true;
                }
            }
            return false;
        }
    }
}
