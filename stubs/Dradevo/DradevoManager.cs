// Stand-in for the publisher's Dradevo SDK (Welmeza): setup, native events, server info and runtime permissions.
// There is no native layer and no publisher server here: after setup, the SDK's account check reports the local guest
// account as a native event, delivered on the next frame like a message from the native side.
using System.Collections.Generic;
using UnityEngine;

// Reached both from files that use Welmeza and from IXRENIXDradevoManager, which uses Joycity.
public enum LanguageType
{
    GAME_LANG_KO
}

namespace Welmeza
{
    public enum Market
    {
        GOOGLE_PLAY
    }

    public enum LogLevel
    {
        DEBUG
    }

    public class DradevoException
    {
        readonly int _errorCode;
        readonly string _errorMessage;

        public DradevoException(int errorCode, string errorMessage)
        {
            _errorCode = errorCode;
            _errorMessage = errorMessage;
        }

        public int getErrorCode()
        {
            return _errorCode;
        }

        public string getErrorMessage()
        {
            return _errorMessage;
        }
    }

    public class DradevoManager : MonoBehaviour
    {
        public delegate void DelegateNativeEvents(string result);

        static DradevoManager _instance;
        static readonly Queue<string> _nativeEvents = new Queue<string>();

        public DelegateNativeEvents onHandleNativeEvent;

        internal static string ClientSecret { get; private set; }
        internal static int GameCode { get; private set; }
        internal static Market LaunchStore { get; private set; }
        internal static LogLevel Level { get; private set; }
        internal static LanguageType GameLanguage { get; private set; }

        public static DradevoManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = Create();
                }
                return _instance;
            }
        }

        // The receiver of native events lives on its own object, kept across scenes.
        static DradevoManager Create()
        {
            GameObject go = new GameObject("DradevoManager");
            DontDestroyOnLoad(go);
            return go.AddComponent<DradevoManager>();
        }

        // Each setup checks the device's account again and reports it as OnDuplicateAccount.
        public static void ConfigurSDKWithGlobalInfo(string clientSecret, int gameCode, Market launchStore, LogLevel logLevel)
        {
            ClientSecret = clientSecret;
            GameCode = gameCode;
            LaunchStore = launchStore;
            Level = logLevel;

            long userKey = DradevoSessionManager.GuestUserKey;
            _nativeEvents.Enqueue("{\"result\":{\"eventKey\":\"OnDuplicateAccount\",\"status\":\"1\",\"data\":{\"userkey\":\""
                + userKey + "\",\"account_id\":\"guest_" + userKey + "\"}}}");
            if (_instance == null)
            {
                _instance = Create();
            }
        }

        public static void SetGameLanguage(LanguageType language)
        {
            GameLanguage = language;
        }

        // No publisher server is asked: the local SDK has no zone to add, and answers at once.
        public static void GetGlobalServerInfo(string url, System.Action<bool, string> callback)
        {
            callback(true, string.Empty);
        }

        // No Android here: no runtime permission is granted.
        public static void GetRuntimePermission(string permission, bool showRationale, System.Action<bool, string> callback)
        {
            callback(false, permission);
        }

        // Native events reach the listener one a frame, in the order they were raised.
        void Update()
        {
            if (_nativeEvents.Count > 0 && onHandleNativeEvent != null)
            {
                onHandleNativeEvent(_nativeEvents.Dequeue());
            }
        }

        public void Destroy()
        {
            onHandleNativeEvent = null;
            _nativeEvents.Clear();
        }
    }
}
