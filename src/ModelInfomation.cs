/*
 * Holds a scale, position and rotation, defaulting to unit scale, the origin and identity
 * rotation, with a constructor that sets all three at once.
 */
using UnityEngine;

namespace TELRATO
{
    public class ModelInfomation
    {
        public Vector3 Scale = Vector3.one;
        public Vector3 Position = Vector3.zero;
        public Quaternion Rotation = Quaternion.identity;

        public ModelInfomation()
        {

        }

        public ModelInfomation(Vector3 scale, Vector3 position, Quaternion rotation)
        {
            Scale = scale;
            Position = position;
            Rotation = rotation;
        }
    }
}
