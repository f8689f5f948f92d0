/*
 * Tutorial action that shows a subtitle and one icon, loaded from ResourcePath01 the first time it
 * is needed, for InstructionTime seconds, then hides both and ends.
 */
using UnityEngine;
using NodeCanvas.Framework;

namespace TELRATO
{
    /// <summary> 
    /// 특수전 체험 task 
    /// </summary>
    public class GuideSpecialStage : ActionTask
    {
        public BBParameter<int> SubtitleIndex = 0;

        public BBParameter<string> ResourcePath01 = string.Empty;
        public BBParameter<float> InstructionTime = 0f;

        /// <summary>
        /// Kept across runs of this task, so the prefab is created only once per task instance.
        /// </summary>
        protected GameObject uiIcon;

        protected float InstructionElapsedTime;
        protected TutorialMessageUI uiMessage;

        protected override void OnExecute()
        {
            InstructionElapsedTime = 0f;

            uiMessage = TutorialMessageUI._instance;
            string tempMessage = Singleton<TableManager>.instance.language.GetLanguage((int)SubtitleIndex.value);
            uiMessage.SetText(tempMessage);
            uiMessage.SetActive(true);
            if (uiIcon == null)
                uiIcon = GameObject.Instantiate(Resources.Load<GameObject>(ResourcePath01.value));
            uiIcon.SetActive(true);
        }

        protected override void OnUpdate()
        {
            InstructionElapsedTime += Time.deltaTime;

            // The comparison is strict: with InstructionTime 0, the guide ends on the first
            // update.
            if (InstructionElapsedTime > InstructionTime.value)
            {
                uiIcon.SetActive(false);
                uiMessage.SetActive(false);
                EndAction();
            }
        }
    }
}
