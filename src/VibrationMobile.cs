/*
 * Runs timed vibration sequences as coroutines on a MonoBehaviour found in the scene. Vibration
 * takes a count and an interval from the mobile table, while Play takes an explicit list of
 * delays. Each sequence resets the manager's Priority to 0 after its last wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace TELRATO
{
    public class VibrationMobile : VibrationInputBase
    {
        private int iVibrationCount = 0;
        float[] fPattern;
        float  fVibrationInterval = 0.0f;

        public VibrationMobile () : base()
        {
        }

        public override void Vibration(VibrationsElem elem)
        {
            base.Vibration(elem);

            // VibrationType 2 returns here without changing any state.
            if (elem.VibrationType == 2)
            {
                return;
            }

            VibrationMobileElem eGrp = Singleton<TableManager>.instance.vibrationMobileTable.FindIndex(elem.VibrationIndex);
            if (eGrp != null)
            {
                iVibrationCount = eGrp.VibrationCount;
                fVibrationInterval = eGrp.VibrationInterval;
            }

            // If the lookup fails, the count and interval from the previous request are reused,
            // and a count of 0 starts nothing.
            if (iVibrationCount == 0)
            {
                return;
            }

            MonoBehaviour component = Object.FindObjectOfType<MonoBehaviour>();
            component.StartCoroutine(UpdateVibrate());
        }

        public void Play(float[] pattern)
        {
            fPattern = pattern;

            MonoBehaviour component = Object.FindObjectOfType<MonoBehaviour>();
            component.StartCoroutine(UpdateVibratePattern());
        }

        /// <summary>
        /// Waits the interval once per count, so a count of 3 with 0.2 s gives about 0.6 s before
        /// Priority is cleared.
        /// </summary>
        private IEnumerator UpdateVibrate()
        {
            int iCount = 0;
            while (iCount < iVibrationCount )
            {
                ++iCount;
                yield return new WaitForSeconds(fVibrationInterval);
            }

            Singleton<VibrationMgr>.instance.Priority = 0;
        }

        private IEnumerator UpdateVibratePattern()
        {
            int iCount = 0;
            // The pattern length overwrites the shared count field.
            iVibrationCount = fPattern.Length;
            while (iCount < iVibrationCount)
            {
                float sec = fPattern[iCount];
                ++iCount;
                yield return new WaitForSeconds(sec);
            }

            Singleton<VibrationMgr>.instance.Priority = 0;
        }
    }
}
