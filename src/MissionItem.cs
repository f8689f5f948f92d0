/*
 * Displays one mission line: a condition icon, a description text and an optional progress
 * readout. SetMissionInfo configures the line and undoes any completed styling. UpdateMissionInfo
 * feeds in counts, and Update refreshes the readout every frame while a stopwatch is attached.
 * MissionComplate dims and shrinks the line, saving the original scale and alphas the first time
 * so a later SetMissionInfo can restore them. UpdateInfo also lays out the progress, text and icon
 * from right to left.
 */
using UnityEngine;
using UnityEngine.UI;

//-----------------------------------------------------------------------------
// class
//-----------------------------------------------------------------------------
namespace TELRATO
{
    public class MissionItem : MonoBehaviour
    {   

        //-----------------------------------------------------------------------------
        // public (inspector)
        //-----------------------------------------------------------------------------
         // 진행중 스프라이트
        public Sprite missionIng;
        // 완료 스프라이트
        public Sprite missionComplate;
        // 미션 준항 스프라이트
        public Image missionCondition;
        // 미션 내용 텍스트
        public Text missionText;
        // 미션 진행 상황 텍스트
        public Text missionProgress;
        
        //-----------------------------------------------------------------------------
        // private field
        //-----------------------------------------------------------------------------        
        private EMissionNumberType _eType;

        /// <summary>
        /// Current count and its limit, shown by the Numberic and NumbericProgress formats.
        /// </summary>
        private int _iCurMissionProgress;
        private int _iLimitProgress;
        /// <summary>
        /// Timer from StopWatchTimerManager, found by name. It is null when the mission has no
        /// timer, and then Update does nothing.
        /// </summary>
        private StopWatchTimer _SWT;
        /// <summary>
        /// Seconds-left threshold for blinking. A value of 0 turns blinking off.
        /// </summary>
        private int _iEffValue;
        private float _fCurEffTime;

        /// <summary>
        /// Set by MissionComplate and cleared by SetMissionInfo. It stops the saved originals from
        /// being overwritten by a second completion.
        /// </summary>
        private bool _bComplate;

        private Vector3 _vOrgScale;
        private float _fOrgConditionAlpha;
        private float _fOrgTextAlpha;
        private float _fOrgProgressAlpha;

        void Start()
        {
        }

        void Update()
        {
            UpdateTimer();
        }

        public void UpdateTimer()
        {
            if( null != _SWT )
            {
                UpdateInfo();
            }
        }

        /// <summary>
        /// For timed missions that are not complete, toggles the object's active state every 0.3 s
        /// while the time left is in (0, _iEffValue]. Outside that range it forces the object
        /// visible. Example: with _iEffValue 10 and 8 s left, the line blinks.
        /// </summary>
        public void UpdateEff()
        {
            if( false == _bComplate && 0 < _iEffValue )
            {
                if (_eType == EMissionNumberType.CountDownTime || _eType == EMissionNumberType.CountUpTime)
                {
                    if (null != _SWT)
                    {
                        float fLeftTime = _SWT.GetTimeLeft();
                        // GetTimeLeft is used for both the count-up and count-down types.
                        if (fLeftTime > 0 && fLeftTime <= _iEffValue)
                        {
                            _fCurEffTime += Time.deltaTime;
                            if (_fCurEffTime > 0.3f)
                            {
                                _fCurEffTime -= 0.3f;
                                gameObject.SetActive(!gameObject.activeSelf);
                            }
                        }
                        else
                        {
                            SetActive(true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the line, restores the look saved by MissionComplate, and hides the progress
        /// readout for the None type. A new count starts at 0.
        /// </summary>
        public void SetMissionInfo(int iTextId, EMissionNumberType eMissionNumberType, string strTimerName, int iMaxCount, int iEffValue )
        {
            SetActive(true);

            // The saved originals are valid only after MissionComplate has run, which is exactly
            // when this flag is set.
            if (_bComplate)
            {
                transform.localScale = _vOrgScale;
                Color c = missionCondition.color;
                c.a = _fOrgConditionAlpha;
                missionCondition.color = c;
                c = missionText.color;
                c.a = _fOrgTextAlpha;
                missionText.color = c;
                c = missionProgress.color;
                c.a = _fOrgProgressAlpha;
                missionProgress.color = c;
                _bComplate = false;
                _fCurEffTime = 0.0f;
            }

            if (EMissionNumberType.None == eMissionNumberType)
            {
                missionProgress.gameObject.SetActive(false);
            }
            else
            {
                missionProgress.gameObject.SetActive(true);
            }

            _eType                   = eMissionNumberType;
            _iCurMissionProgress      = 0;
            _iLimitProgress           = iMaxCount;
            missionCondition.sprite = missionIng;
            _iEffValue                 = iEffValue;
            missionText.text       = Singleton<TableManager>.instance.language.GetLanguage(iTextId);

            // An existing timer with the same name is reused, so items can share one clock. A
            // newly created timer is started with 180 seconds.
            if( null != strTimerName && 0<strTimerName.Length )
            {
                _SWT = Singleton<StopWatchTimerManager>.instance.GetTimer(strTimerName);
                if( null == _SWT )
                {
                    _SWT = Singleton<StopWatchTimerManager>.instance.CreateTimer( strTimerName );
                    _SWT.Start(180.0f);
                }
            }
            else
            {
                _SWT = null;
            }

            UpdateInfo();
        }

        public void UpdateMissionInfo(int iCount)
        {
            _iCurMissionProgress = iCount;
            UpdateInfo();
        }

        /// <summary>
        /// Numeric types print the count. Timed types take whole seconds, and whenever a timer
        /// exists the text is overwritten as minutes:seconds. Example: 135 s gives (2:15). Seconds
        /// are not zero-padded, so 65 s gives (1:5).
        /// </summary>
        private void UpdateInfo()
        {
            int iMin = 0;
            switch (_eType)
            {
                case EMissionNumberType.Numberic:
                    missionProgress.text = string.Format("({0})", _iCurMissionProgress);
                    break;
                case EMissionNumberType.NumbericProgress:
                    missionProgress.text = string.Format("({0}/{1})", _iCurMissionProgress , _iLimitProgress);
                    break;
                case EMissionNumberType.CountUpTime:
                    iMin = Mathf.FloorToInt(_SWT.GetElapseTime());
                    break;
                case EMissionNumberType.CountDownTime:
                    iMin = Mathf.FloorToInt( _SWT.GetTimeLeft() );
                    break;
            }

            if( null != _SWT )
            {
                missionProgress.text = string.Format("({0}:{1})", (iMin/60), (iMin%60) );
            }
            
            // Lays out from right to left. The text is shifted left by the progress's preferred
            // width when the progress is shown, and the icon is shifted left of the text by the
            // text's preferred width plus its own width, keeping its own y. Example: progress 60,
            // text 200 and icon 20 put the text at -60 and the icon at -280.
            Vector2 v = missionText.rectTransform.anchoredPosition;
            v.x = 0.0f;
            if(missionProgress.gameObject.activeSelf)
            {
                v.x = -missionProgress.preferredWidth;
            }
            missionText.rectTransform.anchoredPosition = v;

            v.x -= missionText.preferredWidth;
            v.x -= missionCondition.rectTransform.rect.width;
            v.y = missionCondition.rectTransform.anchoredPosition.y;
            missionCondition.rectTransform.anchoredPosition = v;
        }

        /// <summary>
        /// Calls SetActive only when the active state would actually change.
        /// </summary>
        public void SetActive(bool active)
        {
            if( gameObject.activeSelf == !active )
            {
                gameObject.SetActive(active);
            }
        }

        /// <summary>
        /// Saves the originals only on the first completion, then sets the scale to 0.8 and all
        /// three alphas to 0.5.
        /// </summary>
        public void MissionComplate()
        {
            missionCondition.sprite = missionComplate;

            if (false == _bComplate)
            {
                _vOrgScale = transform.localScale;
                _fOrgConditionAlpha = missionCondition.color.a;
                _fOrgTextAlpha = missionText.color.a;
                _fOrgProgressAlpha = missionProgress.color.a;
            }

            transform.localScale = Vector3.one * 0.8f;

            Color c = missionCondition.color;
            c.a = 0.5f;
            missionCondition.color = c;
            c = missionText.color;
            c.a = 0.5f;
            missionText.color = c;
            c = missionProgress.color;
            c.a = 0.5f;
            missionProgress.color = c;

            _bComplate = true;
        }

        /// <summary>
        /// Switches only the icon sprite. Scale, alpha and _bComplate stay unchanged.
        /// </summary>
        public void SetRank()
        {
            missionCondition.sprite = missionComplate;
        }
    }
}
