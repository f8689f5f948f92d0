/*
 * Base tutorial action that shows a subtitle and a blinking icon for a fixed time, then hides both
 * and ends. OnExecute sets the text and creates the icon the first time it is needed. OnUpdate
 * switches the icon between hidden and shown using the two emphasize durations, and ends after
 * InstructionTime. The four empty subclasses reuse this behaviour under their own names in the
 * tutorial category.
 */
using UnityEngine;
using NodeCanvas.Framework;

namespace TELRATO
{
    /// <summary> 
    /// 공용으로 사용되는 튜토리얼 
    /// </summary>
    public class GuideCommon : ActionTask
    {
        public BBParameter<int> SubtitleIndex = 0;
        public BBParameter<string> ResourcePath = string.Empty;
        /// <summary>
        /// Seconds the guide stays up; it ends on the first update after this time is strictly
        /// exceeded.
        /// </summary>
        public BBParameter<float> InstructionTime = 0f;
        /// <summary>
        /// How long the icon stays shown before it hides; EmphasizeDisappearDuration is how long it
        /// stays hidden before it shows again.
        /// </summary>
        public BBParameter<float> EmphasizeAppearDuration = 0f;
        public BBParameter<float> EmphasizeDisappearDuration = 0f;
        public BBParameter<float> EmphasizeTime = 0f;

        /// <summary>
        /// Created once from ResourcePath and kept, so a later run of the same task instance reuses
        /// it.
        /// </summary>
        protected GameObject uiIcon;

        protected float InstructionElapsedTime;
        protected float EmphasizeAppearElapsedTime;
        protected float EmphasizeDisappearElapsedTime;
        /// <summary>
        /// True while the icon is in its shown phase; it starts false, so the first phase times the
        /// hidden duration.
        /// </summary>
        protected bool bToggle;
        protected TutorialMessageUI uiMessage;
        
        protected override void OnExecute()
        {
            InstructionElapsedTime = 0f;
            EmphasizeAppearElapsedTime = 0f;
            EmphasizeDisappearElapsedTime = 0f;
            bToggle = false;

            uiMessage = TutorialMessageUI._instance;
            string tempMessage = Singleton<TableManager>.instance.language.GetLanguage((int)SubtitleIndex.value);
            uiMessage.SetText(tempMessage);
            uiMessage.SetActive(true);
            if (uiIcon == null)
                uiIcon = Object.Instantiate(Resources.Load<GameObject>(ResourcePath.value));
            // The icon is made visible here even though bToggle starts false, so it is already
            // showing during the first hidden-phase timer.
            uiIcon.SetActive(true);
        }

        protected override void OnUpdate()
        {
            InstructionElapsedTime += Time.deltaTime;

            if (bToggle)
            {
                EmphasizeAppearElapsedTime += Time.deltaTime;

                if (EmphasizeAppearElapsedTime > EmphasizeAppearDuration.value)
                {
                    // Both timers are reset at every switch, so each phase is timed from its own
                    // start.
                    EmphasizeAppearElapsedTime = 0f;
                    EmphasizeDisappearElapsedTime = 0f;
                    bToggle = !bToggle;
                    uiIcon.SetActive(false);
                }
            }
            else
            {
                // Example with both durations at 0.5: the icon, already shown by OnExecute, stays
                // visible for about 1 second, then alternates 0.5 seconds hidden and 0.5 seconds
                // shown.
                EmphasizeDisappearElapsedTime += Time.deltaTime;

                if (EmphasizeDisappearElapsedTime > EmphasizeDisappearDuration.value)
                {
                    EmphasizeAppearElapsedTime = 0f;
                    EmphasizeDisappearElapsedTime = 0f;
                    bToggle = !bToggle;
                    uiIcon.SetActive(true);
                }
            }

            // This check runs after the blink step, so the icon is hidden at the end whatever
            // phase it was in.
            if (InstructionTime.value < InstructionElapsedTime)
            {
                uiIcon.SetActive(false);
                uiMessage.SetActive(false);
                EndAction();
                return;
            }
        }
    }

    /// <summary> 
    /// 헬기의 스킬을 조작해보라는 튜토리얼
    /// </summary>
    [ParadoxNotion.Design.Category("★ TELRATO Tutorial")]
    public class GuideHelicopterSkillControl : GuideCommon
    {
    }

    /// <summary> 
    /// 건 발사 무장을 공격하게 유도하는 튜토리얼
    /// </summary>
    [ParadoxNotion.Design.Category("★ TELRATO Tutorial")]
    public class GuideGunFire : GuideCommon
    {
    }

    /// <summary> 
    /// 로켓 발사 무장을 공격하게 유도하는 튜토리얼
    /// </summary>
    [ParadoxNotion.Design.Category("★ TELRATO Tutorial")]
    public class GuideRocketFire : GuideCommon
    {
    }

	/// <summary>
	/// 미사일 발사 무장을 공격하게 유도하는 튜토리얼
	/// </summary>
	[ParadoxNotion.Design.Category("★ TELRATO Tutorial")]
	public class GuideMissileFire : GuideCommon
    {

    }
}
