/*
 * Guides an analog-control player through a two-sided tutorial step, left then right or the
 * reverse. The action ends at once unless the control type is Analog. Otherwise it picks the
 * starting side, and the first update shows that side's subtitle. Each update where the
 * accumulated distance exceeds the threshold calls CheckState. Its first call swaps the side, and
 * its second marks the step complete and hides the message.
 */
using UnityEngine;


using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
    [Category("★ TELRATO Tutorial")]
    public class GuideAltitudeControl : ActionTask
    {
        /// <summary>
        /// CheckState runs on every update where fAccumulateDistance is strictly greater than this
        /// value.
        /// </summary>
        public BBParameter<float>   DistanceThreshold = 0f;
        /// <summary>
        /// When true, the sequence starts on RIGHT instead of LEFT.
        /// </summary>
        public BBParameter<bool>    InvertGuideSequence = false;
        
        public BBParameter<int>     LeftSubtitleIndex = 0;
        public BBParameter<string>  LeftResourcePath = string.Empty;
        public BBParameter<float>   LeftElapsedTime = 0f;
        public BBParameter<int>     LeftSuccessSubtitleIndex = 0;
        public BBParameter<float>   LeftSuccessSubtitleTime = 0f;

        public BBParameter<int>     RightSubtitleIndex = 0;
        public BBParameter<string>  RightResourcePath = string.Empty;
        public BBParameter<float>   RightElapsedTime = 0f;
        public BBParameter<int>     RightSuccessSubtitleIndex = 0;
        public BBParameter<float>   RightSuccessSubtitleTime = 0f;

        eSTATE eCurState;
        /// <summary>
        /// Set by the first CheckState call. It makes the next call finish the step instead of
        /// swapping sides again.
        /// </summary>
        bool bFirstStepComplete;
        bool bInit;
        float fAccumulateDistance;

        TutorialMessageUI _uiMessage;

        protected override void OnExecute()
        {
            // Any other control type ends the action here before eCurState or _uiMessage are set.
            if ( Singleton<OptionMgr>.instance.ControlType != EInputType.Analog )
            {
                EndAction();
                return;
            }

            eCurState = (InvertGuideSequence.value) ? eSTATE.RIGHT : eSTATE.LEFT;
            _uiMessage = TutorialMessageUI._instance;
        }

        protected override void OnUpdate()
        {
            // bInit limits OnInitialize to an update where it is still false. That call also
            // zeroes the accumulated distance.
            if (!bInit)
                OnInitialize();

            switch(eCurState)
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

            if ( fAccumulateDistance > DistanceThreshold.value )
            {
                CheckState();
            }
        }

        public enum eSTATE
        {
            NONE        = 0,
            LEFT        = 1,
            RIGHT       = 2,
            COMPLETE    = 3,
        }

        void OnInitialize()
        {
            bInit = true;
            fAccumulateDistance = 0f;

            switch(eCurState)
            {
                case eSTATE.LEFT:
                {
                    string tmpText = Singleton<TableManager>.instance.language.GetLanguage(LeftSubtitleIndex.value);
                    _uiMessage.SetActive(true);
                    _uiMessage.SetText(tmpText);
                    
                    break;
                }
                case eSTATE.RIGHT:
                {
                    string tmpText = Singleton<TableManager>.instance.language.GetLanguage(RightSubtitleIndex.value);
                    _uiMessage.SetActive(true);
                    _uiMessage.SetText(tmpText);

                    break;
                }
                case eSTATE.COMPLETE:
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Two calls are needed to finish. For example, starting on LEFT, the first call switches
        /// to RIGHT and sets the flag, and the second sets COMPLETE and hides the message.
        /// </summary>
        void CheckState()
        {
            if ( bFirstStepComplete )
            {
                eCurState = eSTATE.COMPLETE;
                _uiMessage.SetActive(false);
                return;
            }

            if (eCurState == eSTATE.LEFT)
                eCurState = eSTATE.RIGHT;
            else
                eCurState = eSTATE.LEFT;

            bFirstStepComplete = true;
        }
    }
}
