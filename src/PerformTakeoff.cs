/*
 * Inspector settings for takeoff: its type, warm-up and acceleration effect prefabs, warm-up time,
 * takeoff time and height, plus an aircraft distance and a helicopter rotor speed curve.
 */
namespace TELRATO
{
    using AI;
    using UnityEngine;

    public class PerformTakeoff : MonoBehaviour
    {
        public ETakeoffType _takeoffType = ETakeoffType.Aircraft;
        public GameObject WarmUpFxToTakeOff_Prefab;
        public GameObject TakeOffAccelerationFx_Prefab;
        public float WarmUpTimeToTakeOff = 1.0f;
        public float TakeOffTime = 1.0f;
        public float TakeOffHeight = 1.0f;

        [Header("[Aircraft]")] public float TakeOffDistance = 1.0f;

        [Header("[Helicopter]")] public AnimationCurve _rotorSpeed = new AnimationCurve();
    }
}
