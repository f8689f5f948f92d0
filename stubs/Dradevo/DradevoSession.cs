// Stand-in for the publisher's Dradevo SDK (Welmeza): sessions, profile, EULA flag, push settings. Sign-in answers with a
// guest session of this device (a user key made once per run); there is no account server. Answers come at once.
using System;

// Reached both from files that use Welmeza and from IXRENIXDradevoManager, which uses Joycity.
public enum AuthType
{
    NONE,
    GUEST
}

public enum SessionState
{
    OPEN,
    TOKEN_REISSUED,
    CLOSED,
    ACCESS_FAILED
}

namespace Welmeza
{
    public enum DradevoProfileViewType
    {
        DradevoProfileUserInfo
    }

    public enum DradevoServerType
    {
        PUSH_SERVER
    }

    public class LocalUser
    {
        public LocalUser(long userKey)
        {
            this.userKey = userKey;
        }

        public long userKey { get; private set; }
    }

    public class DradevoUser
    {
        public static DradevoUser Instance { get; } = new DradevoUser();

        // Filled by DradevoSessionManager.GetProfile; null before it and after logout.
        public LocalUser LocalUser { get; internal set; }
    }

    public class DradevoSessionManager
    {
        static long _guestUserKey;
        static string _accessToken;
        static bool _allowedEULA;

        protected DradevoSessionManager()
        {
        }

        internal static long GuestUserKey
        {
            get
            {
                if (_guestUserKey == 0)
                {
                    _guestUserKey = Random.Shared.NextInt64(1, long.MaxValue);
                }
                return _guestUserKey;
            }
        }

        public static void SetAllowedEULA(bool allow)
        {
            _allowedEULA = allow;
        }

        public static bool isAllowedEULA()
        {
            return _allowedEULA;
        }

        public static bool isAlreadyLogin()
        {
            return _accessToken != null;
        }

        public static string getAccessToken()
        {
            return _accessToken;
        }

        // GUEST opens a session for this device's guest account (reissuing the token of an open one). NONE signs in
        // with the session kept on the device, and fails when there is none.
        public static void Login(AuthType authType, Action<SessionState, DradevoException> callback)
        {
            if (authType == AuthType.GUEST)
            {
                bool reissue = _accessToken != null;
                _accessToken = Guid.NewGuid().ToString("N");
                callback(reissue ? SessionState.TOKEN_REISSUED : SessionState.OPEN, null);
            }
            else if (_accessToken != null)
            {
                _accessToken = Guid.NewGuid().ToString("N");
                callback(SessionState.TOKEN_REISSUED, null);
            }
            else
            {
                callback(SessionState.ACCESS_FAILED, new DradevoException(-1, "no session on this device"));
            }
        }

        // No login screen here: the only account to choose is the guest one.
        public static void LoginByUI(Action<SessionState, DradevoException> callback)
        {
            Login(AuthType.GUEST, callback);
        }

        public static void Logout(Action<SessionState, DradevoException> callback)
        {
            _accessToken = null;
            DradevoUser.Instance.LocalUser = null;
            callback(SessionState.CLOSED, null);
        }

        public static void GetProfile(Action<bool, DradevoException> callback)
        {
            if (_accessToken == null)
            {
                callback(false, new DradevoException(-1, "not logged in"));
                return;
            }
            DradevoUser.Instance.LocalUser = new LocalUser(GuestUserKey);
            callback(true, null);
        }

        // No agreement screen here: answers with the agreement already given.
        public static void ShowClickWrap(Action<bool, DradevoException> callback)
        {
            callback(_allowedEULA, null);
        }

        public static void ShowViewByType(DradevoProfileViewType viewType)
        {
        }
    }

    public static class DradevoPushManager
    {
        static bool _pushEnabled = true;

        public static void PushOnOff(bool enable, Action<bool, DradevoException> callback)
        {
            _pushEnabled = enable;
            callback(_pushEnabled, null);
        }

        // No push server here: nothing is sent.
        public static void SendMessageToUser(string userKey, string title, string message, Action<bool, DradevoException> callback)
        {
            callback(false, new DradevoException(-1, "no push server"));
        }
    }

    public static class DradevoConfig
    {
        // No publisher servers here.
        public static string GetServerURL(DradevoServerType serverType)
        {
            return string.Empty;
        }
    }
}

namespace Joycity
{
    // IXRENIXDradevoManager reaches the SDK through this namespace.
    public class DradevoManager : Welmeza.DradevoManager
    {
    }

    public class DradevoSessionManager : Welmeza.DradevoSessionManager
    {
        DradevoSessionManager()
        {
        }
    }
}
