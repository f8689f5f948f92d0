/*
 * Tutorial action that shows a subtitle and alternates two icons for a set time, then hides them
 * and ends. OnExecute creates each icon the first time it is needed and shows only the first one.
 * OnUpdate swaps the visible icon each time TempTime passes, and ends once InstructionTime is
 * exceeded.
 */
using UnityEngine;
using NodeCanvas.Framework;

namespace TELRATO
{
    /// <summary> 
    /// 회피 스와이프 조작 체험 task 
    /// </summary>
    public class GuideEvasiveSwipe : ActionTask
    {
        public BBParameter<int> SubtitleIndex = 0;

        public BBParameter<string> ResourcePath01 = string.Empty;
        public BBParameter<string> ResourcePath02 = string.Empty;
        public BBParameter<float> InstructionTime = 0f;
        /// <summary>
        /// Seconds between swaps of the two icons.
        /// </summary>
        public BBParameter<float> TempTime = 0f;
        public BBParameter<float> EmphasizeTime = 0f;

        protected GameObject uiIcon01;
        protected GameObject uiIcon02;

        protected float InstructionElapsedTime;
        protected float TempElapsedTime;
        /// <summary>
        /// Starts false, and the first swap sets it true, which shows icon 1 again. With TempTime
        /// 0.5, icon 1 stays up for about 1 second before icon 2 first appears, then they alternate
        /// every 0.5 seconds.
        /// </summary>
        protected bool bToggle;
        protected TutorialMessageUI uiMessage;

        protected override void OnExecute()
        {
            InstructionElapsedTime = 0f;
            bToggle = false;

            uiMessage = TutorialMessageUI._instance;
            string tempMessage = Singleton<TableManager>.instance.language.GetLanguage((int)SubtitleIndex.value);
            uiMessage.SetText(tempMessage);
            uiMessage.SetActive(true);
            // Icons are kept across runs of the same task instance and loaded only the first time.
            if (uiIcon01 == null)
                uiIcon01 = GameObject.Instantiate(Resources.Load<GameObject>(ResourcePath01.value));
            if (uiIcon02 == null)
                uiIcon02 = GameObject.Instantiate(Resources.Load<GameObject>(ResourcePath02.value));
            uiIcon02.SetActive(false);
            uiIcon01.SetActive(true);
        }

        protected override void OnUpdate()
        {
            InstructionElapsedTime += Time.deltaTime;
            TempElapsedTime += Time.deltaTime;

            // The comparison is strict, and the timer is reset to 0, so any time beyond TempTime
            // is dropped.
            if (TempElapsedTime > TempTime.value)
            {
                TempElapsedTime = 0f;
                bToggle = !bToggle;
                if (bToggle)
                {
                    uiIcon01.SetActive(true);
                    uiIcon02.SetActive(false);
                }
                else
                {
                    uiIcon01.SetActive(false);
                    uiIcon02.SetActive(true);
                }
            }

            // Both icons are hidden no matter which one was showing.
            if (InstructionElapsedTime > InstructionTime.value)
            {
                uiIcon01.SetActive(false);
                uiIcon02.SetActive(false);
                uiMessage.SetActive(false);
                EndAction();
            }
        }
    }
}
