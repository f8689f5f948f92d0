/*
 * Sample MonoBehaviour that drives the Dradevo SDK from an immediate-mode GUI. Start configures
 * the SDK from DradevoSettings and registers a native event handler. Each OnGUI pass then draws a
 * scrolling column of buttons that call session, permission and billing APIs. Every asynchronous
 * callback reports through PrintLog, which adds text to sdkLog and grows the label at the bottom
 * of the scroll view. Billing setup reads the user key from DradevoUser.Instance.LocalUser, and
 * OnDestroy tears the manager down.
 */
using UnityEngine;
using System.Collections.Generic;

using Welmeza;
using Welmeza.Billing;

using SimpleJSON;

public class DradevoSampleView : MonoBehaviour
{
    static System.Action<bool, DradevoException> s_receipt_action = null;
    static System.Action<DradevoInventory, DradevoException> s_querryInventory_action = null;
    static System.Action<string, DradevoException> s_buyItem_action = null;
    static System.Action<List<string>, DradevoException> s_restore_action = null;
    private Vector2 scrollPosition = Vector2.zero;

    // 게임 시작시 Notification Display 유무 설정
    bool isPushEnable = true;

    /// <summary>
    /// Callback text with the newest entry first. sdkLogCount sizes the log area and starts at 1,
    /// so there is room for it before anything has been logged.
    /// </summary>
    private string sdkLog = string.Empty;
    private int sdkLogCount = 1;

    /// <summary>
    /// Read once when the class is initialized, so it does not follow later screen size changes; a
    /// 1300-pixel-tall screen gives rows of 100.
    /// </summary>
    static readonly int BUTTON_HEIGHT = Screen.height/13;
    /// <summary>
    /// Number of button rows OnGUI draws; the log label starts right after them, at row index 10.
    /// </summary>
    static readonly int MENU_COUNT = 10;
    static readonly int BUTTON_FONT_SIZE = 40;
    static readonly int LABEL_FONT_SIZE = 30;

    void Start()
    {

        SetUp();

    }

    void SetUp()
    {
        DradevoManager.ConfigurSDKWithGlobalInfo(DradevoSettings.CLIENT_SECRET,
        DradevoSettings.GAME_CODE,
        DradevoSettings.LAUNCH_STORE,
        DradevoSettings.LOG_LEVEL);

        DradevoManager.SetGameLanguage(LanguageType.GAME_LANG_KO);

        // 리스너 등록
        DradevoManager.Instance.onHandleNativeEvent = onHandleNativeEvent; // Native 에서 넘어오는 값을 처리하는 Handler
    }

    // Update is called once per frame
    void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Escape maps to the Android back button, and GetKey is true on every frame the key is
            // held, so a press quits at once.
            if (Input.GetKey(KeyCode.Escape))
            {
                Application.Quit();
            }
        }
    }

    void OnDestroy()
    {
        DradevoManager.Instance.Destroy(); // 리스너 정리
    }

    void OnGUI()
    {
        // height is the top of the current row. Each left or full-width control moves it down with
        // height += BUTTON_HEIGHT inside its Rect, while the right-half buttons at width / 2 reuse
        // it to share the row of the button just before them.
        int height = 0;
        int width = Screen.width;
        // The log area grows by 150 pixels (30 * 5) per sdkLogCount. After two PrintLog calls the
        // count is 3 and the area is 450 pixels tall, which lengthens the content below the ten
        // button rows.
        int callbackHeight = LABEL_FONT_SIZE*5*sdkLogCount;
        int menuHeight = BUTTON_HEIGHT * MENU_COUNT + callbackHeight;
        // The viewport is the whole screen and the content rect is menuHeight tall, so the view
        // scrolls only once the rows plus the log are taller than the screen.
        scrollPosition = GUI.BeginScrollView(new Rect(0.0f, 0.0f, Screen.width, Screen.height), scrollPosition,
                                             new Rect(0.0f, 0.0f, width, menuHeight));

        // Styles are copied from GUI.skin, which is only usable inside OnGUI, so they are rebuilt
        // on every pass instead of being kept in fields.
        GUIStyle buttonFontStyle = new GUIStyle(GUI.skin.button);
        buttonFontStyle.fontSize = BUTTON_FONT_SIZE;

        GUIStyle labelFontStyle = new GUIStyle(GUI.skin.label);
        labelFontStyle.fontSize = LABEL_FONT_SIZE;

        if (GUI.Button(new Rect(0, height, width, BUTTON_HEIGHT), "Request Global Server", buttonFontStyle))
        {
            // 글로벌 서버에서 서버 여부 확인 후 SDK 서버 초기화
            DradevoManager.GetGlobalServerInfo("http://203.0.113.10/gbranch/branch/getzone", (bool success, string stringValue) => {
                PrintLog("stringValue=" + stringValue);

                // The login state is checked only after the global server request has answered.
                bool result = DradevoSessionManager.isAlreadyLogin();
                PrintLog("isAlreadyLogin() = " + result);
            });

        }

        if (GUI.Button (new Rect (0, height += BUTTON_HEIGHT, width, BUTTON_HEIGHT), "GetRuntimePermission", buttonFontStyle))
        {
            // Check Write External Storages Permission
			DradevoManager.GetRuntimePermission("WRITE_EXTERNAL_STORAGE", false, (bool success, string permission) => {

				PrintLog("permission ok = " + success);
			});

            // 마시멜로우 이후 Android6.0에서 지원 퍼미션 (Android5.1이하는 Null값 return)
            // READ_CALENDAR, WRITE_CALENDAR, CAMERA, READ_CONTACTS, WRITE_CONTACTS, GET_ACCOUNTS, ACCESS_FINE_LOCATION, ACCESS_COARSE_LOCATION, RECORD_AUDIO,
            // READ_PHONE_STATE, CALL_PHONE, READ_CALL_LOG, WRITE_CALL_LOG, ADD_VOICEMAIL, USE_SIP, PROCESS_OUTGOING_CALLS, WRITE_EXTERNAL_STORAGE, SEND_SMS,
            // RECEIVE_SMS, READ_SMS, RECEIVE_WAP_PUSH, RECEIVE_MMS, READ_EXTERNAL_STORAGE
        }

        if (GUI.Button(new Rect(0, height += BUTTON_HEIGHT, width, BUTTON_HEIGHT), "ShowClickWrap", buttonFontStyle))
		{
			DradevoSessionManager.ShowClickWrap ((bool success, DradevoException clickwrap_exception) => {

				PrintLog("click wrap agreement = " + success);
			});
		}

       
        //// Login with Auth Token
        if (GUI.Button(new Rect(0, height += BUTTON_HEIGHT, width, BUTTON_HEIGHT), "Base Login", buttonFontStyle))
        {
			DradevoSessionManager.Login (AuthType.NONE, (SessionState state, DradevoException exception) => {

				// ACCESS_FAILED is the only state whose exception is read. OPEN and TOKEN_REISSUED
				// both count as a usable session, and any other state is ignored.
				if(state.Equals(SessionState.ACCESS_FAILED))
				{
					PrintLog("session Error code = " + exception.getErrorCode () + ",message = " + exception.getErrorMessage());
				}
				else if (state.Equals (SessionState.OPEN) || state.Equals (SessionState.TOKEN_REISSUED))
				{
					PrintLog("Session Open!!! - Token = " + DradevoSessionManager.getAccessToken()); // 세션이 유지되어 있다면 계정을 열어준다.

					// The user key is read from the shared DradevoUser singleton once the profile
					// call returns, whatever its success flag says.
					DradevoSessionManager.GetProfile(( bool success, DradevoException profile_exception) =>{
						PrintLog("User Key = " + DradevoUser.Instance.LocalUser.userKey.ToString());
					});
				}
			});
        }

        //// Guest Login
        if (GUI.Button(new Rect(0, height += BUTTON_HEIGHT, width, BUTTON_HEIGHT), "Guest", buttonFontStyle))
        {
			// Same handling as Base Login; only AuthType.GUEST differs.
			DradevoSessionManager.Login (AuthType.GUEST, (SessionState state, DradevoException exception) => {

				if(state.Equals(SessionState.ACCESS_FAILED))
				{
					PrintLog("session Error code = " + exception.getErrorCode () + ",message = " + exception.getErrorMessage());
				}
				else if (state.Equals (SessionState.OPEN) || state.Equals (SessionState.TOKEN_REISSUED))
				{
					PrintLog("Session Open!!! - Token = " + DradevoSessionManager.getAccessToken()); // 세션이 유지되어 있다면 계정을 열어준다.

					DradevoSessionManager.GetProfile(( bool success, DradevoException profile_exception) =>{
						PrintLog("User Key = " + DradevoUser.Instance.LocalUser.userKey.ToString());
					});
				}
			});
        }

        // Login by UI // 조이플 로그인 !
		if (GUI.Button(new Rect(0, height += BUTTON_HEIGHT, width, BUTTON_HEIGHT), "Login by UI", buttonFontStyle))
		{
			// LoginByUI takes no auth type; its state handling matches the two login buttons
			// above.
			DradevoSessionManager.LoginByUI ((SessionState state, DradevoException exception) => {
				
				if(state.Equals(SessionState.ACCESS_FAILED))
				{
					PrintLog("session Error code = " + exception.getErrorCode () + ",message = " + exception.getErrorMessage());
				}
				else if (state.Equals (SessionState.OPEN) || state.Equals (SessionState.TOKEN_REISSUED))
				{
					PrintLog("Session Open!!! - Token = " + DradevoSessionManager.getAccessToken()); // 세션이 유지되어 있다면 계정을 열어준다.

					DradevoSessionManager.GetProfile(( bool success, DradevoException profile_exception) =>{
						PrintLog("User Key = " + DradevoUser.Instance.LocalUser.userKey.ToString());
					});
				}
			});
		}

        // Logout // 
        if (GUI.Button (new Rect (0, height += BUTTON_HEIGHT, width / 2, BUTTON_HEIGHT), "Logout", buttonFontStyle))
        {
			// Only a CLOSED state leads anywhere: the login UI is shown again at once, with the
			// same state handling as Login by UI.
			DradevoSessionManager.Logout ((SessionState state, DradevoException exception) => {


				if (state.Equals (SessionState.CLOSED))
				{
					DradevoSessionManager.LoginByUI ((SessionState loginState, DradevoException loginException) => {
						
						if(loginState.Equals(SessionState.ACCESS_FAILED))
						{
							PrintLog("session Error code = " + loginException.getErrorCode () + ",message = " + loginException.getErrorMessage());
						}
						else if (loginState.Equals (SessionState.OPEN) || loginState == SessionState.TOKEN_REISSUED)
						{
							PrintLog("Session Open!!! - Token = " + DradevoSessionManager.getAccessToken()); // 세션이 유지되어 있다면 계정을 열어준다.

							DradevoSessionManager.GetProfile(( bool success, DradevoException profile_exception) =>{
								PrintLog("User Key = " + DradevoUser.Instance.LocalUser.userKey.ToString());
							});
						}
					});
				}
			});
        }
	

        // Start Billing Service
        if (GUI.Button(new Rect(0, height += BUTTON_HEIGHT, width / 2, BUTTON_HEIGHT), "Start Billing Service", buttonFontStyle))
        {
            // Billing setup needs the user key of the current LocalUser, so this button does
            // nothing until a login has produced one.
            LocalUser localUser = DradevoUser.Instance.LocalUser;
            if (localUser == null) return;

            string user_key = localUser.userKey.ToString();

			DradevoInAppManager.StartSetup(user_key, (bool success, DradevoException exception) => {

				if (success)
				{
				}
			});
        }


        // Query Inventory Items by IOS App Bundle ID
        if (GUI.Button(new Rect(width / 2, height, width / 2, BUTTON_HEIGHT), "Query Inventory", buttonFontStyle))
        {
			// Drawn at width / 2 on the Start Billing row. The two SKUs are passed to
			// QueryInventory, a null exception counts as success, and inv is read only then.
			List<string> additionalSkuList = new List<string>();
			additionalSkuList.Add("dradevo_coin_1000");
			additionalSkuList.Add("dradevo_coin_2000");
			DradevoInAppManager.QueryInventory (additionalSkuList, (DradevoInventory inv, DradevoException exception) => {
				
				if (exception == null)
				{
					List<DradevoInAppItem> inAppItems = inv.getInventory();
					foreach(DradevoInAppItem item in inAppItems) // 이후 보여줄 리스트
					{
					}
				}
			});
        }
        
        if (GUI.Button(new Rect(0, height += BUTTON_HEIGHT, width, BUTTON_HEIGHT), "Profile UI", buttonFontStyle))
        {
            DradevoSessionManager.ShowViewByType(DradevoProfileViewType.DradevoProfileUserInfo);
            PrintLog("Main()");
        }

       
        // BuyItem
        if (GUI.Button (new Rect (0, height += BUTTON_HEIGHT, width / 2, BUTTON_HEIGHT), "Buy Item", buttonFontStyle)) {
			string sku = null;

            // ### Sample Test for IOS
            sku = "dradevo_coin_2000";

			DradevoInAppManager.BuyItem (sku, 0, null, (string paymentKey, DradevoException exception) => {
				
				// A null exception counts as success, the same convention the inventory query
				// uses.
				if(exception == null) // sucess
				{
				}
			});
		}
        
        // restore Items
        if (GUI.Button(new Rect(width / 2, height, width / 2, BUTTON_HEIGHT), "Restore Item", buttonFontStyle)) {

			// Shares the Buy Item row. A null or empty key list falls through to the else branch,
			// so both cases land there.
			DradevoInAppManager.RestoreItems ((List<string> paymentKeys, DradevoException exception) => {

				if (paymentKeys != null && paymentKeys.Count > 0) {
					foreach(string paymentKey in paymentKeys)
					{
					}
				} else {
				}
			});
		}

        // Drawn at row 10, after the last increment. Its height is the same callbackHeight that
        // was added to menuHeight, so the scroll content covers the whole log.
        GUI.Label(new Rect(0, height += BUTTON_HEIGHT, width, callbackHeight), sdkLog, labelFontStyle);

        GUI.EndScrollView();
    }

    private void onHandleNativeEvent(string result)
    {

        // The argument is a JSON string whose result object carries eventKey and, depending on the
        // event, status, data or error; the string casts use SimpleJSON node conversion.
        JSONNode receiveData = JSONNode.Parse(result);
        JSONNode resultNode = receiveData["result"]; // Result
        PrintLog("iOS Notification TEST = " + result);
        string eventKey = (string)resultNode["eventKey"];
        PrintLog("onHandleNativeEvent event name = " + eventKey);

        // 이벤트 타입별로 Callback 처리 가능
        if (eventKey.Equals("OnDuplicateAccount")) // Server Check Duplicate Account
        {
            PrintLog("====How many call OnDuplicateAccount====");
            // A status of "1" means the data object holds userkey and account_id; any other value
            // is read as an error object with error_code and error_message.
            string status = (string)resultNode["status"];
            if (status.Equals("1"))
            {
                JSONNode dataNode = resultNode["data"];
                string userkey = (string)dataNode["userkey"];
                string account_id = (string)dataNode["account_id"];
                PrintLog("onHandleNativeEvent OnDuplicateAccount userkey = " + userkey + ", account_id = " + account_id);
            }
            else
            {
                JSONNode errNode = resultNode["error"];
                string error_code = (string)errNode["error_code"];
                string error_message = (string)errNode["error_message"];
            }

        }
        else if (eventKey.Equals("OnChangedEmailPassword")) // Email이 변경되었을 경우 받는 함수
        {

        }
        else if (eventKey.Equals("OnClosedMain"))
        {

        }
        else if (eventKey.Equals("OnWithdraw")) // 해당 게임 탈퇴시(with draw)
        {

        }
        else if (eventKey.Equals("OnChangedProfileImage")) // 프로필 이미지 변경시 CallBack
        {

        }
        

    }


    void PrintLog(string text)
    {
        // Prepends so the newest message shows at the top. Each call raises sdkLogCount, so the
        // next OnGUI pass makes the log area 150 pixels taller.
        sdkLog = text + "\n" + sdkLog;
        sdkLogCount++;
    }
}
