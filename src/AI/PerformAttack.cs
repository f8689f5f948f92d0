using TELRATO.FSM;
using UnityEngine;

namespace TELRATO.AI
{
    /// <summary>
    /// PvP 공격 행동(StrafeAttack, Cuban8Attack)에 대한 정보입니다.
    /// </summary>
    public class PerformAttack : PerformAction
    {
        /// <summary>
        /// 공격 타입을 나타냅니다.
        /// </summary>
        public virtual EPvPAttackType attackType
        {
            // The base class reports eNone. Each maneuver subclass overrides this so callers can
            // tell which attack pattern a setting describes.
            get
            {
                return EPvPAttackType.eNone;
            }
        }

        /// <summary>
        /// 공격 타입(StandStillAttack, CubanAttack, StrafeAttack)을 나타냅니다.
        /// </summary>
        public enum EPvPAttackType
        {
            /// <summary>
            /// 알 수 없는 타입입니다.
            /// </summary>
            eNone = 0,

            /// <summary>
            /// StandStillAttack 타입입니다.
            /// </summary>
            eStandStillAttack = 1,

            /// <summary>
            /// CubanAttack 타입입니다.
            /// </summary>
            eCubanAttack = 2,

            /// <summary>
            /// StrafeAttack 타입입니다.
            /// </summary>
            eStrafeAttack = 3,

            /// <summary>
            /// ePatrolAttack 타입입니다.
            /// </summary>
            ePatrolAttack = 4
        }
    }
}
