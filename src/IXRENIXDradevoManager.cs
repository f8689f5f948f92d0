/*
 * Wraps a login SDK. Initialize runs once: it stores a result callback, configures the SDK from
 * its settings, sets the game language and subscribes to native events. A duplicate-account event
 * with status "1" requests the global server info and reports that request's success through the
 * stored callback, while a failing status reports false. AutoLogin performs a guest login and
 * reports success only for an open or reissued-token session.
 */
using System;
using Joycity;
using SimpleJSON;
using LitJson;

namespace TELRATO
{
    /// <summary>
    /// Static bridge to the Dradevo SDK for setup, guest login, profile and native events. One
    /// result callback is shared by setup and connection.
    /// </summary>
    public class IXRENIXDradevoManager
    {
	    /// <summary>
	    /// Raised before the SDK calls, so later Initialize calls return at once and their
	    /// callbacks are never stored.
	    /// </summary>
	    public static bool _isInitialized = false;

        public IXRENIXDradevoManager()
        {
        }

        /// <summary>
        /// Endpoint passed to GetGlobalServerInfo once a duplicate account is accepted.
        /// </summary>
        public static string _url = "http://203.0.113.10/gbranch/branch/getzone";
        /// <summary>
        /// A null handleEvent is allowed; results are then dropped.
        /// </summary>
        public static void Initialize(Action<bool> handleEvent = null)
        {
            if (_isInitialized)
            {
                return;
            }

            _isInitialized = true;

            _handleEvent = handleEvent;

            DradevoManager.ConfigurSDKWithGlobalInfo(DradevoSettings.CLIENT_SECRET, DradevoSettings.GAME_CODE, DradevoSettings.LAUNCH_STORE, DradevoSettings.LOG_LEVEL); ;
            // The game language is set to the Korean constant unconditionally.
            DradevoManager.SetGameLanguage(LanguageType.GAME_LANG_KO);

            // Assigning here replaces any handler already set on the SDK instance.
            DradevoManager.Instance.onHandleNativeEvent = onHandleNativeEvent;
        }

        
        private static void onHandleNativeEvent(string result)
        {
            // Expects a JSON object whose result member carries eventKey, and, for duplicate
            // accounts, a status plus either data or error.
            JSONNode json = JSONNode.Parse(result);
            JSONNode jsonNodeResult = json["result"];

            string eventKey = (string)jsonNodeResult["eventKey"];
            if (eventKey.Equals("OnDuplicateAccount"))
            {
                string status = (string)jsonNodeResult["status"];

                // Status is compared as the string "1"; any other value takes the failure path.
                if (status.Equals("1"))
                {
                    JSONNode jsonNodData = jsonNodeResult["data"];
                    string userkey = (string)jsonNodData["userkey"];
                    string accountID = (string)jsonNodData["account_id"];

                    // The callback fires later, from the server info request, not here.
                    DradevoConnect();
                }
                else
                {
                    JSONNode jsonNodError = jsonNodeResult["error"];
                    string errorCode = (string)jsonNodError["error_code"];
                    string errorMessage = (string)jsonNodError["error_message"];

                    if (_handleEvent != null)
                    {
                        _handleEvent.Invoke(false);
                    }
                }
            }
            else if (eventKey.Equals("OnChangedEmailPassword"))
            {
            }
            else if (eventKey.Equals("OnClosedMain"))
            {
            }
            else if (eventKey.Equals("OnWithdraw"))
            {
            }
            else if (eventKey.Equals("OnChangedProfileImage"))
            {
            }
        }

        /// <summary>
        /// Maps the server info request's success flag directly onto the stored callback.
        /// </summary>
        private static void DradevoConnect()
        {
            DradevoManager.GetGlobalServerInfo(_url, (success, stringValue) =>
            {
                if (success)
                {
                    if (_handleEvent != null)
                    {
                        _handleEvent.Invoke(true);
                    }
                }
                else
                {
                    if (_handleEvent != null)
                    {
                        _handleEvent.Invoke(false);
                    }
                }
            });
        }

        /// <summary>
        /// Set only by the first Initialize call; a null value means outcomes are dropped.
        /// </summary>
        private static System.Action<bool> _handleEvent;

        public static void SetAllowedEULA(bool allow)
        {
            DradevoSessionManager.SetAllowedEULA(allow);
        }

        public static bool isAllowedEULA()
        {
            return DradevoSessionManager.isAllowedEULA();
        }

        /// <summary>
        /// ACCESS_FAILED, and any state other than OPEN or TOKEN_REISSUED, reports false; result
        /// may be null.
        /// </summary>
        public static void AutoLogin(System.Action<bool> result = null)
        {
            DradevoSessionManager.Login(AuthType.GUEST, (state, exception) =>
            {
                if (state.Equals(SessionState.ACCESS_FAILED))
                {
                    if (result != null)
                    {
                        result.Invoke(false);
                    }
                }
                else if (state.Equals(SessionState.OPEN) || state.Equals(SessionState.TOKEN_REISSUED))
                {
                    if (result != null)
                    {
                        result.Invoke(true);
                    }

                    // The profile is requested after the caller has been told of success, and its
                    // outcome is discarded.
                    DradevoSessionManager.GetProfile((success, profile_exception) => { });
                }
                else
                {
                    if (result != null)
                    {
                        result.Invoke(false);
                    }
                }
            });
        }

        /// <summary>
        /// Forwards the profile request's success flag; a null result is tolerated.
        /// </summary>
        public static void GetProfile(System.Action<bool> result)
        {
            DradevoSessionManager.GetProfile((success, profile_exception) =>
            {
                if (result != null)
                {
                    result.Invoke(success);
                }
            });
        }
    }
}
