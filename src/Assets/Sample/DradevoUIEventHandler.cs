/*
 * A Unity sample behaviour that drives an SDK's EULA, login, billing and push flows from UI
 * buttons and reports callback results to an on-screen log. Start requires both panels and shows
 * only the EULA panel; OnAllowedEULA records consent and swaps to the login panel. OnBaseLogin
 * fetches server info, hands the stored consent to the session manager, then AutoLogin signs in as
 * guest and loads the profile. OnStartStore uses that profile's user key to start billing, and a
 * successful start runs QueryInventory. OnStartBtn runs SetUp, which configures the SDK and
 * registers onHandleNativeEvent.
 */
using System;
using UnityEngine;
using SimpleJSON;
using Welmeza;
using Welmeza.Billing;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Assets.Sample
{
    public class DradevoUIEventHandler : MonoBehaviour
    {
        public Text DebugText;
		public GameObject LoginPanel;
		public GameObject EULA_Panel;
		/// <summary>
		/// Set only by OnAllowedEULA and passed to the session manager once server info loads, so a
		/// login before consent passes false.
		/// </summary>
		private bool _allowedEULA = false;
		/// <summary>
		/// Stays null until a successful inventory query fills it.
		/// </summary>
		private List<DradevoInAppItem> _inAppItems = null;

		/// <summary>
		/// Newest-first log text; PrintLog prepends each entry and mirrors the whole string into
		/// DebugText when it is assigned.
		/// </summary>
		private string sdkLog = string.Empty;
		private int sdkLogCount = 1;

		public Text PushState;
		/// <summary>
		/// Assumed on at start and flipped only inside a successful PushOnOff callback, so it
		/// tracks the last confirmed state.
		/// </summary>
		private bool isPushEnable = true;

        void Start()
        {

			// Start throws when either panel is unassigned, because the panel swaps here and in
			// OnAllowedEULA dereference them without checks.
			if (LoginPanel == null)
			{
				throw (new Exception("Not found LoginPanel."));
			}

			if( EULA_Panel == null )
			{
				throw (new Exception("Not found EULA_Panel."));
			}

			LoginPanel.SetActive (false);
			EULA_Panel.SetActive (true);

            PrintLog("start");
			if (PushState != null) {
			}
        }

        private void OnStartBtn()
        {
			SetUp ();
        }

        void Update()
        {
            // Escape is how Unity reports the Android back key; on other platforms the key is
            // ignored.
            if ( Application.platform == RuntimePlatform.Android )
			{
				if (Input.GetKey (KeyCode.Escape)) 
				{
					Application.Quit ();
				}
			}
        }

		public void OnAllowedEULA()
		{
			_allowedEULA = true;
			LoginPanel.SetActive (true);
			EULA_Panel.SetActive (false);
		}

		public void OnBaseLogin()
		{
			//로그인 버튼
			Welmeza.DradevoManager.GetGlobalServerInfo("http://203.0.113.10/gbranch/branch/getzone", (success, stringValue) =>
				{
					PrintLog("stringValue=" + stringValue);
					// Login runs only after server info succeeds; on failure the flow stops after
					// logging.
					if( success == true )
					{
						DradevoSessionManager.SetAllowedEULA(_allowedEULA);
						bool isLogin = DradevoSessionManager.isAlreadyLogin();
						PrintLog("isAlreadyLogin() = " + isLogin);
						AutoLogin();
					}
					else
					{
						PrintLog("failed. GetGlobalServerInfo");
					}
				});

		}

		public void OnStartStore()
		{
			LocalUser localUser = DradevoUser.Instance.LocalUser;
			// Returns before any billing call when no local user profile is loaded.
			if(DradevoUser.Instance.LocalUser == null)
			{
				PrintLog("User Profile is null");
				return;
			}

			string strUserKey = localUser.userKey.ToString();

			// Inventory is queried only from the success branch, so _inAppItems stays null when
			// setup fails.
			DradevoInAppManager.StartSetup (strUserKey, (success, exception) => 
				{
					if (success == true) {
						PrintLog("Success Start Billing Service");
						QueryInventory ();
					}
					else
					{
						PrintLog("error = "+ exception.getErrorMessage());
					}
				});

		}

		public void OnBuy1000krw()
		{
			string itemCode = "telrato_coin_1000";
			DradevoInAppManager.BuyItem (itemCode, 0, string.Empty, (paymentKey, exception) => {
				if(exception == null) {
						PrintLog("paymentKey = " + paymentKey);
					} else {
						PrintLog("error = " + exception.getErrorMessage());
				}
			});
		}

		public void OnPushOnOff()
		{
			// The label first shows the current state, then is rewritten with the flipped value
			// only when the callback reports no exception; on failure it keeps the old state.
			string state = (isPushEnable) ? "( On )" : "( Off )";

			if (PushState != null) {
				PushState.text = "Push On Off - " + state;
			}

			// Requests the opposite of the current flag; the flag itself changes only on success.
			DradevoPushManager.PushOnOff (!isPushEnable, (result, exception) => {
				if(exception == null) {
					PrintLog("Success Push Enable");
					isPushEnable = !isPushEnable;
					state = (isPushEnable) ? "( On )" : "( Off )";
					if (PushState != null) {
						PushState.text = "Push On Off - " + state;
					}
				}
				else
				{
					PrintLog("Failed Push Enable");
				}
			});
		}

		public void OnSendPushToMe()
		{
			PrintLog(DradevoConfig.GetServerURL (DradevoServerType.PUSH_SERVER));
			DradevoPushManager.SendMessageToUser (DradevoUser.Instance.LocalUser.userKey.ToString(), "Title : Test", "Send Message to Me", (result, exception) => {
				if(exception == null) {
					PrintLog("Success - Send me Push Message");
				}
				else
				{
					PrintLog("Failed - Failed Push Message");
				}
			});
		}

        private void SetUp()
        {
			DradevoManager.ConfigurSDKWithGlobalInfo ( DradevoSettings.CLIENT_SECRET, DradevoSettings.GAME_CODE, DradevoSettings.LAUNCH_STORE, DradevoSettings.LOG_LEVEL );
			DradevoManager.SetGameLanguage (LanguageType.GAME_LANG_KO);

			// Assigning rather than adding replaces any earlier handler, so repeated SetUp calls
			// leave exactly one.
			DradevoManager.Instance.onHandleNativeEvent = new DradevoManager.DelegateNativeEvents(onHandleNativeEvent);
        }

		void onHandleNativeEvent(string result)
		{
			// Expects a payload shaped like {"result":{"eventKey":…,"status":…,"data" or
			// "error":…}}.
			JSONNode jsonResult = JSONNode.Parse(result);
			JSONNode jsonResultData = jsonResult["result"];

			PrintLog("iOS Notification TEST = " + result);
			string eventKey = jsonResultData["eventKey"];
			PrintLog ("onHandleNativeEvent event name = " + eventKey);

			//OnDuplicateAccount, OnChangedEmailPassword, OnClosedMain,  OnWithdraw, OnChangedProfileImage 
			if (eventKey.Equals ("OnDuplicateAccount")) 
			{
				PrintLog ("====How many call OnDuplicateAccount====");
				string status = (string)jsonResultData ["status"];
				// Status "1" reads the data fields; any other status reads the error fields
				// instead.
				if (status.Equals ("1")) 
				{
					JSONNode data = jsonResultData ["data"];
					string userkey = (string)data["userkey"];
					string accountID = (string)data["account_id"];
					PrintLog ("onHandleNativeEvent OnDuplicateAccount userkey = " + userkey + ", account_id = " + accountID);
				} 
				else 
				{
					JSONNode error = jsonResultData ["error"];
					string error_code = (string)error ["error_code"];
					string error_message = (string)error ["error_message"];
				}
			}
			else if (eventKey.Equals ("OnChangedEmailPassword") || eventKey.Equals ("OnClosedMain") || eventKey.Equals ("OnWithdraw") || eventKey.Equals ("OnChangedProfileImage") ) 
			{
			}
		}
			
		private void PrintLog(string text)
		{
			// Prepending keeps the newest entry on top: logging "a" then "b" yields "b\na\n".
			sdkLog = text + "\n" + sdkLog;
			sdkLogCount++;
			if ( DebugText != null)
			{
				DebugText.text = sdkLog;
			}
		}

		private void SetupDebugUI()
		{
			// Scans child Text components from last to first, so when several names contain
			// "debugtext" (case-sensitive) the lowest-indexed one is assigned last and wins.
			Text[] texts = this.GetComponentsInChildren<Text> ();

			if (texts != null && texts.Length > 0) 
			{
				for(int i = texts.Length-1; i >= 0; i--) 
				{
					if (texts [i].name.IndexOf ("debugtext") != -1) 
					{
						DebugText = texts [i];
					}
				}
			}
		}

		private void AutoLogin()
		{
			DradevoSessionManager.Login(AuthType.GUEST, (SessionState state, DradevoException exception) => {
				// ACCESS_FAILED logs the exception's details; OPEN and TOKEN_REISSUED both count
				// as a usable session; any other state is ignored.
				if (state.Equals (SessionState.ACCESS_FAILED)) 
				{
					PrintLog("session Error code = " + exception.getErrorCode() + ",message = "+ exception.getErrorMessage());
				}	
				else if (state.Equals (SessionState.OPEN) || state.Equals (SessionState.TOKEN_REISSUED)) 
				{
					PrintLog("Session Open!!! - Token = "+ DradevoSessionManager.getAccessToken());

					// The profile callback fills the local user whose key OnStartStore and
					// OnSendPushToMe read later.
					DradevoSessionManager.GetProfile((success, profile_exception) => {
						PrintLog("User Key = " + DradevoUser.Instance.LocalUser.userKey.ToString());
					});
				}
				else 
				{
				}
			});
		}

		private void QueryInventory()
		{
			List<string> productIdList = new List<string>();
			// Queries only the product code that OnBuy1000krw buys.
			productIdList.Add ("telrato_coin_1000");
			DradevoInAppManager.QueryInventory (productIdList, (inv, exception) => {
				if (exception == null) {
						PrintLog ("Success Query Inventory");
						_inAppItems = inv.getInventory ();
						foreach (DradevoInAppItem item in _inAppItems) {
							PrintLog ("item = " + item.ToString());
						}
					} else {
						PrintLog ("error = " + exception.getErrorMessage () );
					}
			});
		}
    }
}
