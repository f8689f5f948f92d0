// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi): the platform, its configuration, and sign-in, which answers with the local player.
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform _instance;

        readonly LocalPlayer _localUser = new LocalPlayer();
        readonly ISavedGameClient _savedGame;

        PlayGamesPlatform(PlayGamesClientConfiguration configuration)
        {
            if (configuration.SavedGamesEnabled)
            {
                _savedGame = new LocalSavedGameClient(_localUser);
            }
        }

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PlayGamesPlatform(new PlayGamesClientConfiguration.Builder().Build());
                }
                return _instance;
            }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            _instance = new PlayGamesPlatform(configuration);
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return _localUser; }
        }

        // Null unless saved games were enabled in the configuration.
        public ISavedGameClient SavedGame
        {
            get { return _savedGame; }
        }

        public void SignOut()
        {
            _localUser.SignOut();
        }

        // The person at this machine, signed in when asked; no picture.
        class LocalPlayer : ILocalUser
        {
            public bool authenticated { get; private set; }

            public string userName { get; private set; }

            public Texture2D image
            {
                get { return null; }
            }

            public void Authenticate(Action<bool> callback)
            {
                // Sign-in always succeeds at once with no dialog, and the callback runs before
                // Authenticate returns, whereas the real platform can fail and answers later.
                authenticated = true;
                // The name is the operating system's account name, not a Play Games player name.
                userName = Environment.UserName;
                if (callback != null)
                {
                    callback(true);
                }
            }

            public void SignOut()
            {
                authenticated = false;
                userName = null;
            }
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource
    {
        ReadCacheOrNetwork
    }

    public class PlayGamesClientConfiguration
    {
        PlayGamesClientConfiguration(bool savedGamesEnabled)
        {
            SavedGamesEnabled = savedGamesEnabled;
        }

        internal bool SavedGamesEnabled { get; private set; }

        public class Builder
        {
            bool _savedGames;

            public Builder EnableSavedGames()
            {
                _savedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration(_savedGames);
            }
        }
    }
}
