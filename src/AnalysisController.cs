#define ON_ANALYSIS
using UnityEngine;
using System.Text;

namespace TELRATO
{
    // Google Analytics Google Analytics Google Analytics Google Analytics Google Analytics 
    public class AnalysisController : MonoBehaviour
    {
        //===========================================================
        // Public : Declarations
        //===========================================================

        // Screen 정의
        public enum EScreen
        {
            /// <summary>
            /// None is -1 and has no entry in _arrScreenName, so passing it to LogScreen(EScreen)
            /// indexes out of range.
            /// </summary>
            None = -1,

            /// <summary>
            /// Each enum value indexes _arrScreenName directly. A new screen must go at the same
            /// position in both, e.g. Lobby_Options_SaveLoad (22) maps to the last string,
            /// "Lobby/Options/SaveLoad".
            /// </summary>
            Intro = 0,
            LobbyLoading,
            Lobby,
            Lobby_Shop,
            Lobby_Options_General,
            Lobby_Options_Language,
            Lobby_Options_Help,
            Lobby_Options_Credits,
            Lobby_Campaign_DifficultyAndActSelection,       //난이도-막 선택창
            Lobby_Campaign_EpisodeSelection,                //에피소드 선택창
            Lobby_Campaign_StageSelection,                  //스테이지 선택창
            Lobby_Campaign_StageMissionDetail,              //스테이지 선택창 미션 상세
            Lobby_Campaign_StageSelection_Shop,             //스테이지 선택창 상점
            StageLoading,
            CutsceneLoading,
            InGame_Cutscene,
            InGame_Pause_Main,
            InGame_Pause_General,
            InGame_Pause_Control,
            InGame_Pause_AbortMission,
            InGame_Result_Success,
            InGame_Result_Failed,
            Lobby_Options_SaveLoad,
        }

        // ScreenName 정의
        private static readonly string[] _arrScreenName = new string[] {
            // Lobby              
            "Intro",
            "LobbyLoading",
            "Lobby",
            "Lobby/Shop",

            // Lobby > Options
            "Lobby/Options/General",
            "Lobby/Options/Language",
            "Lobby/Options/Help",
            "Lobby/Options/Credits",
            "Lobby/Campaign/DifficultyAndActSelection",       //난이도-막 선택창
            "Lobby/Campaign/EpisodeSelection",                //에피소드 선택창
            "Lobby/Campaign/StageSelection",                  //스테이지 선택창
            "Lobby/Campaign/StageMissionDetail",              //스테이지 선택창 미션 상세
            "Lobby/Campaign/StageSelection/Shop",             //스테이지 선택창 상점

            // InGame    
            "StageLoading",
            "CutsceneLoading",
            "InGame/Cutscene",
            "InGame/Pause/Main",
            "InGame/Pause/General",
            "InGame/Pause/Control",
            "InGame/Pause/AbortMission",
            "InGame/Result/Success",
            "InGame/Result/Failed",
            // lobby > save and load

            "Lobby/Options/SaveLoad",
        };

        //===========================================================
        // Private : Singleton 구조
        //===========================================================
        protected static AnalysisController _Instance = null;
        protected static object _lock = new object();

        /// <summary>
        /// Lazy singleton under a lock. It first looks for a controller already in the scene, and
        /// only then instantiates the prefab from Resources.
        /// </summary>
        public static AnalysisController instance
        {
            get
            {
                lock (_lock)
                {
                    if (_Instance == null)
                    {
                        // A controller placed in the scene wins over the prefab, so only one is
                        // created.
                        _Instance = FindObjectOfType(typeof(AnalysisController)) as AnalysisController;

                        if (_Instance == null)
                        {
                            AnalysisController prefab;
                            // The prefab must exist at Resources "Common/AnalysisController", or
                            // prefab.gameObject throws here.
                            prefab = Resources.Load<AnalysisController>("Common/AnalysisController");

                            GameObject gPrefab;
                            gPrefab = Object.Instantiate(prefab.gameObject) as GameObject;

                            _Instance = gPrefab.GetComponent<AnalysisController>();
                            // Renamed so the spawned object does not carry the "(Clone)" suffix.
                            gPrefab.name = "AnalysisController";
                        }
                    }

                    return _Instance;
                }
            }
        }

        //===========================================================
        // Variable : SerializeField
        //===========================================================
        #region Private : SerializeField

        [SerializeField]
        GoogleAnalyticsV4 _googleAnalyticsV4;

        #endregion

        //===========================================================
        // Private : MonoBehaviour
        //===========================================================
        #region Private : MonoBehaviour

        void Start()
        {
            // The session starts when the component first runs, before any hit is logged from this
            // object.
            StartSession();
        }

        // Occurs when app unloading finally
        void OnDestroy()
        {
            // The session end is queued before the final dispatch, so the flush includes it.
            StopSession();
            DispatchHits();

            // Clearing the static lets the next access find or create a fresh controller, instead
            // of returning a destroyed one.
            _Instance = null;
        }

        #endregion

        //===========================================================
        // Private : Functions
        //===========================================================
        #region Private : Functions

        /// <summary>
        /// Check analytics can send log or not
        /// </summary>
        /// <returns>true : Enable Logging, false : Disable Logging</returns>
        bool CheckSendable()
        {
            bool bResult = false;
            // As written this always returns true. Every sending method still gates on it, so this
            // single place decides whether anything is sent.
            bResult = true;

            return bResult;
        }

        // ///////////////////////////////////////////////////////////
        // GoogleAnalyticsV4
        // ///////////////////////////////////////////////////////////
        [System.Diagnostics.Conditional("ON_ANALYSIS")]
        void DispatchHits()
        {
            _googleAnalyticsV4.DispatchHits();
        }

        /// <summary>
        /// Conditional methods are removed at every call site, arguments included, unless
        /// ON_ANALYSIS is defined there. Callers must not depend on side effects of those
        /// arguments.
        /// </summary>
        [System.Diagnostics.Conditional("ON_ANALYSIS")]
        void StartSession()
        {
            if (!CheckSendable())
            {
                return;
            }

            _googleAnalyticsV4.StartSession();
        }

        [System.Diagnostics.Conditional("ON_ANALYSIS")]
        void StopSession()
        {
            if (!CheckSendable())
            {
                return;
            }

            _googleAnalyticsV4.StopSession();
        }
        #endregion //Private : Functions


        #region Public : Functions

        // Public Functions ---------------------------------------->

        /// <summary>
        /// 공통 사용자 정보 작성. 한번 보내면 계속 적용한다.
        /// </summary>
        [System.Diagnostics.Conditional("ON_ANALYSIS")]
        public void SetOnTracker(Field fieldName, object value)
        {
            if (!CheckSendable())
            {
                return;
            }

            _googleAnalyticsV4.SetOnTracker(fieldName, value);
        }

        /// <summary>
        /// 게임에서 접속한 screen을 통계에 추가합니다.
        /// </summary>
        /// <param name="screen">접속할 Screen</param>
        [System.Diagnostics.Conditional("ON_ANALYSIS")]
        public void LogScreen(EScreen screen)
        {
            if (!CheckSendable())
            {
                return;
            }

            AppViewHitBuilder appViewHitBuilder = new AppViewHitBuilder();
            // The enum cast is the array index, so enum and table order must match.
            appViewHitBuilder.SetScreenName(_arrScreenName[(int)screen]);
            _googleAnalyticsV4.LogScreen(appViewHitBuilder);
        }


        [System.Diagnostics.Conditional("ON_ANALYSIS")]
        public void LogScreen(int episode, int stage)
        {
            if (!CheckSendable())
            {
                return;
            }

            // Builds e.g. episode 2, stage 5 into "Campaign/Episode_2/Stage_5".
            StringBuilder sb = new StringBuilder();
            sb.Append("Campaign");
            sb.Append("/Episode_");
            sb.Append(episode);
            sb.Append("/Stage_");
            sb.Append(stage);

            // This prints a console warning on every stage screen hit.
            Debug.LogWarning(">>>>>>>> " + sb.ToString());
            AppViewHitBuilder appViewHitBuilder = new AppViewHitBuilder();
            appViewHitBuilder.SetScreenName(sb.ToString());
            _googleAnalyticsV4.LogScreen(appViewHitBuilder);
        }

        #region Event

        /// <summary>
        /// 게임에서 발생한 이벤트를 통계에 추가합니다.
        /// </summary>
        /// <param name="eventCategory">이벤트 분류</param>
        /// <param name="eventAction">이벤트 행동</param>
        /// <param name="eventLabel">이벤트 라벨(설명)</param>
        /// <param name="value">이벤트 값</param>
        [System.Diagnostics.Conditional("ON_ANALYSIS")]
        public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
        {
            if (!CheckSendable())
            {
                return;
            }

            EventHitBuilder eventHitBuilder = new EventHitBuilder();
            eventHitBuilder.SetEventCategory(eventCategory)
                .SetEventAction(eventAction)
                .SetEventLabel(eventLabel)
                .SetEventValue(value);

            // The send is done only in the builder overload, so both paths share one gate and one
            // call.
            LogEvent(eventHitBuilder);
        }


        /// <summary>
        /// 게임에서 발생한 이벤트를 통계에 추가합니다.
        /// </summary>
        [System.Diagnostics.Conditional("ON_ANALYSIS")]
        public void LogEvent(EventHitBuilder builder)
        {
            if (!CheckSendable())
            {
                return;
            }
            _googleAnalyticsV4.LogEvent(builder);

        }

        #endregion


        #region E-commerce

        /// <summary>
        /// 게임에서 발생한 트랜잭션을 통계에 추가합니다.
        /// </summary>
        /// <param name="transID">주문 번호</param>
        /// <param name="affiliation">제휴사</param>
        /// <param name="revenue">최종 수입</param>
        /// <param name="tax">세금</param>
        /// <param name="shipping">배송비</param>
        [System.Diagnostics.Conditional("ON_ANALYSIS")]
        public void LogTransaction(string transID, string affiliation, double revenue, double tax, double shipping)
        {
            if (!CheckSendable())
            {
                return;
            }

            // An empty currency code is passed when none is given.
            LogTransaction(transID, affiliation, revenue, tax, shipping, string.Empty);
        }

        /// <summary>
        /// 게임에서 발생한 트랜잭션을 통계에 추가합니다.
        /// </summary>
        /// <param name="transID">주문 번호</param>
        /// <param name="affiliation">제휴사</param>
        /// <param name="revenue">최종 수입</param>
        /// <param name="tax">세금</param>
        /// <param name="shipping">배송비</param>
        /// <param name="currencyCode">통화 코드</param>
        [System.Diagnostics.Conditional("ON_ANALYSIS")]
        public void LogTransaction(string transID, string affiliation, double revenue, double tax, double shipping, string currencyCode)
        {
            if (!CheckSendable())
            {
                return;
            }

            TransactionHitBuilder transactionHitBuilder = new TransactionHitBuilder();
            transactionHitBuilder.SetTransactionID(transID)
                .SetAffiliation(affiliation)
                .SetRevenue(revenue)
                .SetTax(tax)
                .SetShipping(shipping)
                .SetCurrencyCode(currencyCode);

            LogTransaction(transactionHitBuilder);
        }

        /// <summary>
        /// 게임에서 발생한 트랜잭션을 통계에 추가합니다.
        /// </summary>
        [System.Diagnostics.Conditional("ON_ANALYSIS")]
        public void LogTransaction(TransactionHitBuilder builder)
        {
            if (!CheckSendable())
            {
                return;
            }

            _googleAnalyticsV4.LogTransaction(builder);
        }

        /// <summary>
        /// 게임에서 발생한 트랜잭션의 개별 결제 건을 통계에 추가합니다.
        /// </summary>
        /// <param name="transID">주문 번호</param>
        /// <param name="name">결제 이름</param>
        /// <param name="sku">결제 코드</param>
        /// <param name="category">결제 항목 분류</param>
        /// <param name="price">결제 금액(원화 기준)</param>
        /// <param name="quantity">결제 건수</param>
        [System.Diagnostics.Conditional("ON_ANALYSIS")]
        public void LogItem(string transID, string name, string sku, string category, double price, long quantity)
        {
            if (!CheckSendable())
            {
                return;
            }

            // A null currency code is passed when none is given.
            LogItem(transID, name, sku, category, price, quantity, null);
        }

        /// <summary>
        /// 게임에서 발생한 트랜잭션의 개별 결제 건을 통계에 추가합니다.
        /// </summary>
        /// <param name="transID">주문 번호</param>
        /// <param name="name">결제 이름</param>
        /// <param name="sku">결제 코드</param>
        /// <param name="category">결제 항목 분류</param>
        /// <param name="price">결제 금액(원화 기준)</param>
        /// <param name="quantity">결제 건수</param>
        /// <param name="currencyCode">통화 코드</param>
        [System.Diagnostics.Conditional("ON_ANALYSIS")]
        public void LogItem(string transID, string name, string sku, string category, double price, long quantity, string currencyCode)
        {
            if (!CheckSendable())
            {
                return;
            }

            ItemHitBuilder itemHitBuilder = new ItemHitBuilder();
            itemHitBuilder.SetTransactionID(transID)
                .SetName(name)
                .SetSKU(sku)
                .SetCategory(category)
                .SetPrice(price)
                .SetQuantity(quantity)
                .SetCurrencyCode(currencyCode);

            LogItem(itemHitBuilder);
        }

        /// <summary>
        /// 게임에서 발생한 트랜잭션의 개별 결제 건을 통계에 추가합니다.
        /// </summary>
        [System.Diagnostics.Conditional("ON_ANALYSIS")]
        public void LogItem(ItemHitBuilder builder)
        {
            if (!CheckSendable())
            {
                return;
            }

            _googleAnalyticsV4.LogItem(builder);
        }
        #endregion

        #region Exception
        /// <summary>
        /// 게임에서 발생한 Exception을 통계에 추가합니다.
        /// </summary>
        /// <param name="exceptionDescription">Exception 내용</param>
        /// <param name="isFatal">치명적인 오류 여부</param>
        [System.Diagnostics.Conditional("ON_ANALYSIS")]
        public void LogException(string exceptionDescription, bool isFatal)
        {
            if (!CheckSendable())
            {
                return;
            }

            ExceptionHitBuilder exceptionHitBuilder = new ExceptionHitBuilder();
            exceptionHitBuilder.SetExceptionDescription(exceptionDescription)
                .SetFatal(isFatal);

            LogException(exceptionHitBuilder);
        }

        /// <summary>
        /// 게임에서 발생한 Exception을 통계에 추가합니다.
        /// </summary>
        [System.Diagnostics.Conditional("ON_ANALYSIS")]
        public void LogException(ExceptionHitBuilder builder)
        {
            if (!CheckSendable())
            {
                return;
            }

            _googleAnalyticsV4.LogException(builder);
        }
        #endregion

        #region Social
        /// <summary>
        /// 게임에서 발생한 사회적 행위를 통계에 추가합니다.
        /// </summary>
        /// <param name="socialNetwork">Social Network 이름</param>
        /// <param name="socialAction">Social Network Action 이름</param>
        /// <param name="socialTarget">Social Network Target Info</param>
        [System.Diagnostics.Conditional("ON_ANALYSIS")]
        public void LogSocial(string socialNetwork, string socialAction, string socialTarget)
        {
            if (!CheckSendable())
            {
                return;
            }

            SocialHitBuilder socialHitBuilder = new SocialHitBuilder();
            socialHitBuilder.SetSocialNetwork(socialNetwork)
                .SetSocialAction(socialAction)
                .SetSocialTarget(socialTarget);

            LogSocial(socialHitBuilder);
        }

        /// <summary>
        /// 게임에서 발생한 사회적 행위를 통계에 추가합니다.
        /// </summary>
        [System.Diagnostics.Conditional("ON_ANALYSIS")]
        public void LogSocial(SocialHitBuilder builder)
        {
            if (!CheckSendable())
            {
                return;
            }

            _googleAnalyticsV4.LogSocial(builder);
        }
        #endregion

        #region Timing
        /// <summary>
        /// 게임에서 발생한 타임 타이밍을 통계에 추가합니다.
        /// </summary>
        /// <param name="timingCategory">타이밍 분류</param>
        /// <param name="timingInterval">타이밍 시간(밀리초 단위)</param>
        /// <param name="timingName">타이밍 이름</param>
        /// <param name="timingLabel">타이밍 라벨(설명)</param>
        [System.Diagnostics.Conditional("ON_ANALYSIS")]
        public void LogTiming(string timingCategory, long timingInterval, string timingName, string timingLabel)
        {
            if (!CheckSendable())
            {
                return;
            }

            TimingHitBuilder timingHitBuilder = new TimingHitBuilder();
            timingHitBuilder.SetTimingCategory(timingCategory)
                .SetTimingInterval(timingInterval)
                .SetTimingName(timingName)
                .SetTimingLabel(timingLabel);

            LogTiming(timingHitBuilder);
        }

        /// <summary>
        /// 게임에서 발생한 타임 타이밍을 통계에 추가합니다.
        /// </summary>
        [System.Diagnostics.Conditional("ON_ANALYSIS")]
        public void LogTiming(TimingHitBuilder builder)
        {
            if (!CheckSendable())
            {
                return;
            }

            _googleAnalyticsV4.LogTiming(builder);
        }

        #endregion

        /// <summary>
        /// Unlike the log methods, this is not gated by CheckSendable.
        /// </summary>
        [System.Diagnostics.Conditional("ON_ANALYSIS")]
        public void Dispose()
        {
            _googleAnalyticsV4.Dispose();
        }

        #endregion //Public : Functions

    }
}
