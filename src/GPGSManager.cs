/*
 * Wraps Google Play Games sign-in and cloud saves behind one scene-wide manager. InitializeGPGS
 * must run first, because it activates Play Games as Unity's social platform, which the sign-in,
 * profile and sign-out calls read through Social.localUser. Saving and loading are chains of
 * asynchronous callbacks: open the file, then write or read its bytes, and finally report to the
 * caller's delegate. The save data and the pending delegates sit in fields shared along each
 * chain, so only one save and one load can be pending at a time.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi.SavedGame;

public class GPGSManager : Singleton<GPGSManager>
{
    /// <summary>
    /// Held statically and built once, by the first call to InitializeGPGS.
    /// </summary>
    private static PlayGamesClientConfiguration _GPGConfig;

    /// <summary>
    /// Cached sign-in state, updated by InitializeGPGS, each login result and sign-out; CheckLogin
    /// asks the platform directly instead.
    /// </summary>
    public bool bLogin { get; set; }
    private bool initialize;
    public Action<bool> LoginCallback;

    #region GPGSInterface
    public void InitializeGPGS()
    {
        // The flag makes repeat calls do nothing, so the platform is configured and activated only
        // once per manager.
        if (initialize) return;
        initialize = true;

        _GPGConfig = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
        PlayGamesPlatform.InitializeInstance(_GPGConfig);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();

        // Picks up a session that is already authenticated at start-up without a prompt.
        bLogin = Social.localUser.authenticated;
    }

    public void LoginGPGS(Action<bool> callback)
    {
        // Replaces any callback stored by an earlier call, so only the latest caller hears the
        // result.
        LoginCallback = callback;
        if (Social.localUser.authenticated == false)
        {
            Social.localUser.Authenticate(LoginCallBackGPGS);
        }
        else
        {
            // When already signed in, the callback runs at once with true and no prompt is shown.
            LoginCallBackGPGS(true);
        }
    }

    public void LoginCallBackGPGS(bool result)
    {
        bLogin = result;
        // A null callback is allowed; the result is then recorded only in bLogin.
        if (LoginCallback != null)
            LoginCallback(result);
    }

    public void LogoutGPGS()
    {
        if (Social.localUser.authenticated)
        {
            ((PlayGamesPlatform)Social.Active).SignOut();
            bLogin = false;
        }
    }

    public Texture2D GetImageGPGS()
    {
        // Both profile getters return null while signed out rather than the platform's placeholder
        // values.
        if (Social.localUser.authenticated)
        {
            return Social.localUser.image;
        }
        return null;
    }

    public string GetNameGPGS()
    {
        if (Social.localUser.authenticated)
        {
            return Social.localUser.userName;
        }
        return null;
    }

    public bool CheckLogin()
    {
        return Social.localUser.authenticated;
    }
    #endregion

    #region GPGSCloudSave
    private Action<bool> _saveCallback;
    private Action<bool, string> _loadCallback;
    private string _saveData = string.Empty;

    public bool Using()
    {
        // True from the moment a save or load stores its callback until the chain's final handler
        // clears it.
        return (_loadCallback != null || _saveCallback != null);
    }

    public void SaveToCloud(string filename, string saveData, Action<bool> saveCallback)
    {
        // When signed out, the method returns without invoking saveCallback, so the caller gets no
        // result at all.
        if (CheckLogin() == false)
        {
            return;
        }
        // Stored for OnSavedGameOpenedToSave; a second save before the first finishes overwrites
        // both the data and the callback.
        _saveData = saveData;
        _saveCallback = saveCallback;

        OpenSavedGame(filename, true);
    }

    public void LoadFromCloud(string filename, Action<bool, string> loadCallback)
    {
        if (CheckLogin() == false)
        {
            return;
        }
        // A load started while another is pending replaces the earlier callback, so the earlier
        // caller is never answered.
        _loadCallback = loadCallback;

        OpenSavedGame(filename, false);
    }

    /// <summary>
    /// Opens the saved game.
    /// </summary>
    /// <param name="filename">Filename.</param>
    /// <param name="bSave">If set to <c>true</c> means save mode.</param>
    void OpenSavedGame(string filename, bool bSave)
    {
        ISavedGameClient savedGame = PlayGamesPlatform.Instance.SavedGame;

        // Both modes open the file the same way and differ only in the continuation; conflicts
        // keep the most recently saved version.
        if (bSave)
        {
            // open saved game to write choosing conflict resolution automaticlly .
            savedGame.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork,
                ConflictResolutionStrategy.UseMostRecentlySaved, OnSavedGameOpenedToSave);
        }
        else
        {
            // open saved game to read choosing conflict resolution automaticlly .
            savedGame.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork,
                ConflictResolutionStrategy.UseMostRecentlySaved, OnSavedGameOpenedToRead);
        }
    }

    #region SaveFunc
    void OnSavedGameOpenedToSave(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        // The played time written is the time of day, so a save at 14:30 records 14h30m; conflicts
        // are decided by save recency instead.
        if (status == SavedGameRequestStatus.Success)
        {
            // handle reading or writing of saved game. 
            SaveGame(game, ToBytes(_saveData), DateTime.Now.TimeOfDay);
        }
        else
        {
            // handle error 
            if (_saveCallback != null)
            {
                _saveCallback(false);
                _saveCallback = null;
                _saveData = string.Empty;
            }
        }
    }

    /// <summary>
    /// The metadata update and the bytes are committed together, and OnSavedGameWritten reports the
    /// outcome.
    /// </summary>
    void SaveGame(ISavedGameMetadata game, byte[] savedData, TimeSpan totalPlaytime)
    {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

        SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();

        builder = builder
            // setting update playtime
            .WithUpdatedPlayedTime(totalPlaytime)
            // setting description
            .WithUpdatedDescription("Saved game at " + DateTime.Now);

        SavedGameMetadataUpdate updatedMetadata = builder.Build();
        // commit update for saved game
        savedGameClient.CommitUpdate(game, updatedMetadata, savedData, OnSavedGameWritten);
    }

    /// <summary>
    /// Encoding.Unicode is UTF-16 little-endian, so "ab" becomes 4 bytes; FromBytes must use the
    /// same encoding to read it back.
    /// </summary>
    private byte[] ToBytes(string saveString)
    {
        // change byte data from save string.
        byte[] bytes = System.Text.Encoding.Unicode.GetBytes(saveString);
        return bytes;
    }

    private string FromBytes(byte[] bytes)
    {
        string saveString = System.Text.Encoding.Unicode.GetString(bytes);
        return saveString;
    }

    void OnSavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            // handle reading or writing of saved game.
            if (_saveCallback != null)
            {
                // Clearing the callback and the data ends the pending save, so Using turns false.
                _saveCallback(true);
                _saveCallback = null;
                _saveData = string.Empty;
            }
        }
        else
        {
            // handle error
            if (_saveCallback != null)
            {
                _saveCallback(false);
                _saveCallback = null;
                _saveData = string.Empty;
            }
        }
    }
    #endregion

    #region LoadFunc
    /// <summary>
    /// Second step of a load: on success the bytes are read; on failure the caller gets false and
    /// an empty string.
    /// </summary>
    void OnSavedGameOpenedToRead(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            // handle reading or writing of saved game.
            LoadGameData(game);
        }
        else
        {
            // handle error
            if (_loadCallback != null)
            {
                _loadCallback(false, string.Empty);
                _loadCallback = null;
            }
        }
    }

    void LoadGameData(ISavedGameMetadata game)
    {
        ISavedGameClient savedGame = PlayGamesPlatform.Instance.SavedGame;
        // load binary data from opended saved game
        savedGame.ReadBinaryData(game, OnSavedGameDataRead);
    }

    void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] data)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            // handle processing the byte array data
            if (_loadCallback != null)
            {
                // The bytes are decoded as UTF-16, so a file written by ToBytes returns the
                // original string.
                _loadCallback(true, FromBytes(data));
                _loadCallback = null;
            }
        }
        else
        {
            // handle error
            if (_loadCallback != null)
            {
                _loadCallback(false, string.Empty);
                _loadCallback = null;
            }
        }
    }
    #endregion
    #endregion
}
