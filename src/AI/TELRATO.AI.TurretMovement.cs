/*
 * Adds no behaviour to AIMovement; its constructor and Initialize only pass through to the base
 * class.
 */
using UnityEngine;

namespace TELRATO.AI
{
    public class TurretMovement : AIMovement
    {
        public TurretMovement()
            : base()
        {
        }

        public override void Initialize(AIAgent aiAgent)
        {
            base.Initialize(aiAgent);
        }
    }
}
