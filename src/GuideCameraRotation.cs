/*
 * Tutorial action that guides the player to turn the camera toward one side and then the other.
 * OnExecute picks the starting side and caches the shared message panel. The first OnUpdate shows
 * that side's subtitle, and every update calls CheckState while the accumulated angle is above the
 * threshold. CheckState flips to the other side on the first success and sets COMPLETE, hiding the
 * panel, on the second.
 */
using UnityEngine;
using NodeCanvas.Framework;

namespace TELRATO
{
	/// <summary>
	/// Camera 조작 체험 task
	/// </summary>
	[ParadoxNotion.Design.Category("★ TELRATO Tutorial")]
	public class GuideCameraRotation : ActionTask
	{
		public enum eSTATE
		{
			NONE,
			LEFT,
			RIGHT,
			COMPLETE
		}

		/// <summary>
		/// The accumulated angle must be strictly greater than this before CheckState runs; with
		/// the default 0, any positive amount qualifies.
		/// </summary>
		public BBParameter<float> RotationThreshold = 0f;

        public BBParameter<bool> InvertGuideSequence = false; // 가이드 시퀀스 순서를 반대로

        public BBParameter<int> LeftSubtitleIndex = 0;
        public BBParameter<string> LeftResourcehPath = string.Empty;
        public BBParameter<int> LeftDisplayTime = 0;

        public BBParameter<int> LeftSuccessIndex = 0;
        public BBParameter<int> LeftSuccessElapsedTime = 0;

        public BBParameter<int> RightSubtitleIndex = 0;
        public BBParameter<string> RightResourcehPath = string.Empty;
        public BBParameter<int> RightDisplayTime = 0;

        public BBParameter<int> RightSuccessIndex = 0;
        public BBParameter<int> RightSuccessElapsedTime = 0;

		private TutorialMessageUI _uiMessage;
		/// <summary>
		/// Current side of the guide: LEFT or RIGHT from OnExecute, and COMPLETE after the second
		/// success.
		/// </summary>
		private eSTATE eCurState;
		
		private bool bFirstStepComplete;	// Camera 최초 조작 체험 성공여부
		/// <summary>
		/// Lets OnInitialize run only on the first update; OnExecute does not clear it.
		/// </summary>
		private bool bInit;

        private float fAccumulateAngle;

		protected override void OnExecute()
		{
            // If InvertGuideSequence is true the guide starts on the right side, otherwise on the
            // left.
            eCurState = InvertGuideSequence.value ? eSTATE.RIGHT : eSTATE.LEFT;

			_uiMessage = TutorialMessageUI._instance;
        }

		protected override void OnUpdate()
		{
			// Setup waits for the first update, when _uiMessage has already been cached by
			// OnExecute.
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

            if (fAccumulateAngle > RotationThreshold.value)
            {
                CheckState();
            }
		}

		/// <summary> 
		/// 튜토리얼 초기화
		/// </summary>
		private void OnInitialize()
		{
			// The accumulated angle is reset only here, so it starts at zero for the first side.
			bInit = true;
            fAccumulateAngle = 0f;

			switch (eCurState)
			{
			case eSTATE.LEFT:
				{
					// The subtitle index is looked up in the language table, and the text is shown
					// in the shared message panel.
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
			// On the second success the guide is finished: the state becomes COMPLETE and the
			// panel is hidden.
			if (bFirstStepComplete)
			{
                eCurState = eSTATE.COMPLETE;
                _uiMessage.SetActive(false);
            }
			else
			{
				// On the first success the side flips, for example LEFT becomes RIGHT, and the
				// flag records that one side is done.
				if (eCurState == eSTATE.LEFT)
                    eCurState = eSTATE.RIGHT;
                else
                    eCurState = eSTATE.LEFT;
                
                bFirstStepComplete = true;
            }
		}
	}
}
