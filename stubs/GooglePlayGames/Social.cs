// Stand-in for Unity's social API as Google Play Games fills it (UnityEngine.Social, UnityEngine.SocialPlatforms): the active platform and its local user.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform _active;

        // Google Play Games is the only platform here, so it is the one active until another is set.
        public static ISocialPlatform Active
        {
            get
            {
                if (_active == null)
                {
                    _active = GooglePlayGames.PlayGamesPlatform.Instance;
                }
                return _active;
            }
            set { _active = value; }
        }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        Texture2D image { get; }
        void Authenticate(Action<bool> callback);
    }
}
