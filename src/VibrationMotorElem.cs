using UnityEngine;


using LitJson;

#if(UNITY_METRO || UNITY_WSA_8_1 || UNITY_WSA_10_0) && !UNITY_EDITOR
#endif

namespace TELRATO
{
   public class VibrationMotorElem
   {
       public int VibrationMotorIndex {get; set;}
       public float InitRotation {get; set;}
       public float InitRotationTime {get; set;}
       public float TransitionTimeToMid {get; set;}
       public float MidRotation {get; set;}
       public float MidRotationTime {get; set;}
       public float TransitionTimeToFinal {get; set;}
       public float FinalRotation {get; set;}
       public float FinalRotationTime {get; set;}
   }
}
