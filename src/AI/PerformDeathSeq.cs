/*
 * Holds the settings of one death sequence, identified by Index: position change limits, per-axis
 * rotation speeds and an animation flag, copied by Clone.
 */
using System;

namespace TELRATO.AI
{
    [Serializable]
    public class PerformDeathSeq : ICloneable
    {
        /// <summary>
        /// Death Sequence의 인덱스입니다.
        /// </summary>
        public int Index;
        public float PositionChangeMaxSeed;
        public float PositionChangeAcceleration;
        public float PositionChangeMaxHeight;
        public float PositionChangeMaxDistance;
        public bool RandomPositionChange;
        public float RotaionSpeedYAxis;
        public float RotaionSpeedXAxis;
        public float RotaionSpeedZAxis;
        public bool HasAnimation;

        /// <summary>
        /// Clone copies every field one by one into a new instance. All of them are value types, so
        /// the copy shares nothing with the source.
        /// </summary>
        public object Clone()
        {
            PerformDeathSeq clone = new PerformDeathSeq();
            clone.Index = Index;
            clone.PositionChangeMaxSeed = PositionChangeMaxSeed;
            clone.PositionChangeAcceleration = PositionChangeAcceleration;
            clone.PositionChangeMaxHeight = PositionChangeMaxHeight;
            clone.PositionChangeMaxDistance = PositionChangeMaxDistance;
            clone.RandomPositionChange = RandomPositionChange;
            clone.RotaionSpeedYAxis = RotaionSpeedYAxis;
            clone.RotaionSpeedXAxis = RotaionSpeedXAxis;
            clone.RotaionSpeedZAxis = RotaionSpeedZAxis;
            clone.HasAnimation = HasAnimation;
            return clone;
        }
    }
}
