/*
 * Tutorial action that shows a subtitle for InstructionTime seconds, then hides it and ends. The
 * switch on the control type in OnExecute makes no change for any of its three listed types.
 */
using UnityEngine;
using NodeCanvas.Framework;

namespace TELRATO
{
    /// <summary>
    /// 이동 조작 체험 task
    /// </summary>
	[ParadoxNotion.Design.Category("★ TELRATO Tutorial")]
	public class GuideMovementControl : ActionTask
    {
        public BBParameter<int> SubtitleIndex = 0;

        public BBParameter<string> ResourcePath = string.Empty;
        public BBParameter<float> InstructionTime = 0f;
        
        /// <summary>
        /// Nothing in this class assigns it, so the null check in OnUpdate is what lets the end
        /// step run without an icon.
        /// </summary>
        private GameObject uiIcon;

        private float ElapsedTime;
		protected TutorialMessageUI uiMessage;

		protected override void OnExecute()
        {
            ElapsedTime = 0f;

            uiMessage = TutorialMessageUI._instance;
            string tempMessage = Singleton<TableManager>.instance.language.GetLanguage((int)SubtitleIndex.value);
            uiMessage.SetText(tempMessage);
            uiMessage.SetActive(true);

            switch (Singleton<OptionMgr>.instance.ControlType)
            {
                case EInputType.Analog:
                    break;
                case EInputType.TouchCamera:
                    break;
                case EInputType.Classic:
                    break;
            }
        }

        protected override void OnUpdate()
        {
            ElapsedTime += Time.deltaTime;

            // Example: with InstructionTime 3, the action ends on the first frame where the summed
            // deltaTime is above 3; with 0, it ends on the first update.
            if (ElapsedTime > InstructionTime.value)
            {
                if (uiIcon != null) uiIcon.SetActive(false);
                uiMessage.SetActive(false);
                EndAction();
            }
        }
	}
}
