/*
 * Inspector settings for a speed regeneration action. They pick the agent or its parent unit, and
 * whether _value is read as a plain value or as a percent of the maximum or current.
 */
namespace TELRATO
{
    using AI;
    using UnityEngine;

    public class PerformRegenSpeedAction : MonoBehaviour
    {
        public enum Target
        {
            Agent,
            ParentUnit
        }

        public enum Type
        {
            Value,
            PercentMax,
            PercentCurrent
        }

        public Target _target = Target.Agent;

        public Type _type = Type.PercentMax;

        public float _value;
    }
}
