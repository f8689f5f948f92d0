/*
 * Runs the end-of-battle result sequence. OnClear activates the screen, picks the success or
 * failure banner and passes the results to the experience and reward pages. SetNextStep then moves
 * through EResultStep. It is triggered either by the mouse during the first step or by the
 * experience page's handler, which Start wires up. The first advance initialises and shows the
 * experience page, and the second slides from it to the reward page. Later steps only keep
 * InGameUI's slide animation running. StageResultUI, declared outside the namespace, sets up a win
 * or lose banner.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class ResultUI : MonoBehaviour
    {
        //OpenAni
        public float openTime;
        public AnimationCurve openCurve;

        // Result
        EResultStep _eResultStep;

        public Image _imgClear;
        public Sprite[] clearSprits;

        // remove open ani
        public Image background;

        // Result Layer
        public SlidePanel resultLayer;
        public ResultPageExp resultExp;
        public ResultPageReward resultReward;

        public MissionItem[] missionItems;

        /// <summary>
        /// Current stage of the opening animation in UpdateOpenAni; _fCurAniTime holds its elapsed
        /// time and is reset by SetNextStep.
        /// </summary>
        EOpenStep _eOpenStep;

        float _fCurAniTime;

        StageResultUI _resultUI;

        void Start()
        {
            if (resultExp != null)
            {
                // Lets a click on the experience page advance the result steps the same way as a
                // click handled here.
                resultExp.NextMovePageHandler = SetNextStep;
            }
        }

        void Update()
        {
            switch (_eResultStep)
            {
                // During the first step, every frame with the left button held advances the
                // sequence.
                case EResultStep.result1:
                    {
                        if (UnityEngine.Input.GetMouseButton(0))
                        {
                            SetNextStep();
                        }
                        break;
                    }
                // All later steps, including any value past result3, only keep the slide
                // transition updating.
                case EResultStep.result2:
                case EResultStep.result3:
                default:
                    {
                        Singleton<InGameUI>.instance.UpdateSlidPanel();
                        break;
                    }
            }
        }

        /// <summary>
        /// Opens the background by scaling its height along openCurve, then starts the slide to the
        /// experience page. Example: with openTime 0.5, a frame at 0.25 seconds sets the Y scale to
        /// openCurve.Evaluate(0.25), and the first frame at or past 0.5 switches to the slide step.
        /// </summary>
        void UpdateOpenAni()
        {
            switch (_eOpenStep)
            {
                case EOpenStep.start:
                    if (_resultUI != null)
                    {
                        _resultUI.gameObject.SetActive(false);
                    }
                    background.gameObject.SetActive(true);
                    // The height starts at zero so that the scale step grows it from nothing.
                    background.transform.localScale = new Vector3(1, 0, 1);
                    _eOpenStep = EOpenStep.scale;
                    break;
                case EOpenStep.scale:
                    _fCurAniTime += Time.deltaTime;

                    background.transform.localScale = new Vector3(1, openCurve.Evaluate(_fCurAniTime), 1);

                    if (_fCurAniTime >= openTime)
                    {
                        _eOpenStep = EOpenStep.slid;
                        Singleton<InGameUI>.instance.SetSlidLayer(null, resultLayer);
                        resultLayer.SetActive(true);
                        resultExp.SetActive(true);
                        resultReward.SetActive(false);
                    }
                    break;
                case EOpenStep.slid:
                    Singleton<InGameUI>.instance.UpdateSlidPanel();

                    // The step ends once InGameUI reports that its change effect has stopped.
                    if (Singleton<InGameUI>.instance.changeStep == EChangeEffStep.stop)
                    {
                        _eOpenStep = EOpenStep.stop;
                    }

                    break;
            }
        }

        public void SetResultStep1()
        {
            // result1 ani remove
            background.gameObject.SetActive(false);
        }
        /// <summary>
        /// Hides the clear banner and shows the experience page. resultExp.Initialize runs here,
        /// after OnClear has called its SetData, which the page needs before it can draw its bars.
        /// </summary>
        void SetResultStep2()
        {
            if (_imgClear.gameObject.activeSelf)
            {
                _imgClear.gameObject.SetActive(false);
            }

            Singleton<InGameUI>.instance.SetSlidLayer(null, resultLayer);
            resultExp.Initialize();
            resultLayer.SetActive(true);
            resultExp.SetActive(true);
            resultReward.SetActive(false);            
        }
        void SetResultStep3()
        {
            Singleton<InGameUI>.instance.SetSlidLayer(resultExp, resultReward);
        }

        /// <summary>
        /// The step counter advances on every call, even from steps that have no action here, and
        /// _fCurAniTime restarts at zero.
        /// </summary>
        void SetNextStep()
        {
            switch (_eResultStep)
            {
                case EResultStep.result1:
                    SetResultStep2();
                    break;
                case EResultStep.result2:
                    SetResultStep3();
                    break;
            }

            _fCurAniTime = 0f;
            _eResultStep++;
        }

        public void OnClear(bool succ, int iResultExp, int iRank, int iStartUserLevel, int iStartUserCurExp, int iEndUserLevel, int iEndUserCurExp,
            int iStartUnitLevel, int iStartUnitCurExp, int iEndUnitLevel, int iEndUnitCurExp, int iResultMoney, AwardBaseData listAward)
        {
            gameObject.SetActive(true);
            // Sprite 0 is used for success and sprite 1 for failure, so clearSprits needs two
            // entries.
            _imgClear.sprite = clearSprits[succ ? 0 : 1];
            // The result layer stays hidden until the second step shows it.
            resultLayer.SetActive(false);
            resultExp.SetData(iResultExp, iRank, iStartUserLevel, iStartUserCurExp, iEndUserLevel, iEndUserCurExp, iStartUnitLevel, iStartUnitCurExp, iEndUnitLevel, iEndUnitCurExp);
            resultReward.SetData(iResultMoney, listAward);
            Singleton<InGameUI>.instance.BattleUIVisible = false;
        }

        /// <summary>
        /// iIndex indexes missionItems directly; empty slots in the array are skipped.
        /// </summary>
        public void SetMissionText(int iIndex, string strText)
        {
            if (missionItems[iIndex] != null)
            {
                missionItems[iIndex].missionText.text = strText;
            }
        }
        public void SetRank(int iIndex)
        {
            if (missionItems[iIndex] != null)
            {
                missionItems[iIndex].SetRank();
            }
        }
    }//end ResultUI
}//end GSBnamespace 

/// <summary>
/// Start sets the Animator bool PlayAni so the banner animation plays; SetResult picks the win or
/// lose backgrounds, text and icon.
/// </summary>
public class StageResultUI : MonoBehaviour
{
    public Image _winIcon;
    public Image _loseIcon;
    public Image[] _backBG;
    public Sprite[] _winBackBG;
    public Sprite[] _loseBackBG;
    public Text _resultText;

    private bool _winLose;

    // Use this for initialization
    void Start()
    {
        GetComponent<Animator>().SetBool("PlayAni", true);
    }

    /// <summary>
    /// Both background arrays are read at indexes 0 and 1, so each needs two sprites.
    /// </summary>
    public void SetResult(bool isWin)
    {
        _winLose = isWin;
        if (_winLose)
        {
            _backBG[0].sprite = _winBackBG[0];
            _backBG[1].sprite = _winBackBG[1];
            _resultText.text = "Stage Clear";
            _winIcon.enabled = true;
            _loseIcon.enabled = false;
        }
        else
        {
            _backBG[0].sprite = _loseBackBG[0];
            _backBG[1].sprite = _loseBackBG[1];
            _resultText.text = "Stage Fail";
            _winIcon.enabled = false;
            _loseIcon.enabled = true;
        }

    }
}
