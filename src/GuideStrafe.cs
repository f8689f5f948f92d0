/*
 * Tutorial action that guides a sideways move to one side and then the other, only for the Analog
 * control type. OnExecute ends at once for any other control type. Otherwise it picks the starting
 * side and caches the message panel. The first OnUpdate shows that side's subtitle, and each
 * update calls CheckState while the accumulated distance is above the threshold. The first success
 * switches sides and resets the distance; the second sets COMPLETE and hides the panel.
 */
using UnityEngine;
using NodeCanvas.Framework;

namespace TELRATO
{
	/// <summary>
	/// Strafe 조작 체험 task
	/// </summary>
	[ParadoxNotion.Design.Category("★ TELRATO Tutorial")]
	public class GuideStrafe : ActionTask
    {
        public enum eSTATE
        {
            NONE,
            LEFT,
            RIGHT,
            COMPLETE
        }

        /// <summary>
        /// The accumulated distance must be strictly greater than this before CheckState runs.
        /// </summary>
        public BBParameter<float> DistanceThreshold = 0f;
        public BBParameter<bool> InvertGuideSequence = false; // 가이드 시퀀스 순서를 반대로

        public BBParameter<int> LeftSubtitleIndex = 0;
        public BBParameter<string> LeftResourcePath = string.Empty;
        public BBParameter<float> LeftElapsedTime = 0f;

        public BBParameter<int> LeftSuccessSubtitleIndex = 0;
        public BBParameter<float> LeftInstructionTime = 0f;

        public BBParameter<int> RightSubtitleIndex = 0;
        public BBParameter<string> RightResourcePath = string.Empty;
        public BBParameter<float> RightElapsedTime = 0f;

        public BBParameter<int> RightSuccessSubtitleIndex = 0;
        public BBParameter<float> RightInstructionTime = 0f;

        private TutorialMessageUI _uiMessage;
		private eSTATE eCurState;
		
		private bool bFirstStepComplete;	// Strafe 최초 조작 체험 성공여부
		private bool bInit;

        /// <summary>
        /// Reset to 0 in OnInitialize and again after the first success, so each side is measured
        /// from zero.
        /// </summary>
        private float fAccumulateDistance;

		protected override void OnExecute()
		{
            // 에임모드에서는 동작하지 않음
            if (Singleton<OptionMgr>.instance.ControlType != EInputType.Analog)
            {
                // Returning here skips the side choice and the panel caching.
                EndAction();
                return;
            }
			
            // If InvertGuideSequence is true the guide starts with RIGHT, otherwise with LEFT.
            eCurState = InvertGuideSequence.value ? eSTATE.RIGHT : eSTATE.LEFT;

			_uiMessage = TutorialMessageUI._instance;
        }

		protected override void OnUpdate()
		{
			// The subtitle is set up on the first update, after OnExecute has cached _uiMessage.
			if (!bInit)
			{
				OnInitialize();
			}

			switch (eCurState)
			{
			case eSTATE.LEFT:
				{
					break;
				}
			case eSTATE.RIGHT:
				{
					break;
				}
			case eSTATE.COMPLETE:
				{
				    break;
				}
			}
            
            if (fAccumulateDistance > DistanceThreshold.value)
            {
                CheckState();
            }
		}

		/// <summary> 
		/// 튜토리얼 초기화
		/// </summary>
		private void OnInitialize()
		{
			// Set first, so later updates skip this setup.
			bInit = true;
            fAccumulateDistance = 0f;

			switch (eCurState)
			{
			case eSTATE.LEFT:
				{
					string tempMessage = Singleton<TableManager>.instance.language.GetLanguage((int)LeftSubtitleIndex.value);
                    _uiMessage.SetActive(true);
                    _uiMessage.SetText(tempMessage);
                    break;
				}
			case eSTATE.RIGHT:
				{
					string tempMessage = Singleton<TableManager>.instance.language.GetLanguage((int)RightSubtitleIndex.value);
                    _uiMessage.SetActive(true);
                    _uiMessage.SetText(tempMessage);
                    break;
				}
			case eSTATE.COMPLETE:
				{
					break;
				}
			}
		}

		private void CheckState()
		{
			// On the second success the guide is done and the panel is hidden.
			if (bFirstStepComplete)
			{
                eCurState = eSTATE.COMPLETE;
                _uiMessage.SetActive(false);
            }
			else
			{
				// On the first success the side flips, for example LEFT to RIGHT. The distance
				// restarts at 0, so the second side must reach the full threshold on its own.
				if (eCurState == eSTATE.LEFT)
                    eCurState = eSTATE.RIGHT;
                else
                    eCurState = eSTATE.LEFT;
                
                bFirstStepComplete = true;
                fAccumulateDistance = 0f;
            }
		}
	}
}
