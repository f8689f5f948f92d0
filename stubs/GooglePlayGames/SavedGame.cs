// Stand-in for Google Play Games saved games (GooglePlayGames.BasicApi.SavedGame): each saved game is a file in a local folder
// under Application.persistentDataPath ("SavedGames"); open, commit and read really read and write it.
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// There is no TimeoutError (-1) here, unlike the plugin's list of statuses.
    /// </summary>
    public enum SavedGameRequestStatus
    {
        Success = 1,
        InternalError = -2,
        AuthenticationError = -3,
        BadInputError = -4
    }

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime,
        UseMostRecentlySaved
    }

    /// <summary>
    /// This is empty here, unlike the plugin's, which exposes IsOpen, Filename, Description,
    /// TotalTimePlayed and the last modified time, so callers cannot read them from what Open
    /// returns.
    /// </summary>
    public interface ISavedGameMetadata
    {
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
    }

    public struct SavedGameMetadataUpdate
    {
        string _description;
        TimeSpan? _playedTime;

        internal string UpdatedDescription
        {
            get { return _description; }
        }

        internal TimeSpan? UpdatedPlayedTime
        {
            get { return _playedTime; }
        }

        public struct Builder
        {
            string _description;
            TimeSpan? _playedTime;

            public Builder WithUpdatedDescription(string description)
            {
                _description = description;
                return this;
            }

            public Builder WithUpdatedPlayedTime(TimeSpan playedTime)
            {
                _playedTime = playedTime;
                return this;
            }

            public SavedGameMetadataUpdate Build()
            {
                SavedGameMetadataUpdate update = new SavedGameMetadataUpdate();
                update._description = _description;
                update._playedTime = _playedTime;
                return update;
            }
        }
    }

    // Saved games of the signed-in player: <folder>/<filename>.bin holds the data, <filename>.meta the played time
    // (ticks) and the description, one a line. As the service's, answers come on a later frame (through the player loop).
    class LocalSavedGameClient : ISavedGameClient
    {
        // The names Google Play Games accepts; they cannot leave the folder.
        static readonly Regex ValidFilename = new Regex("^[a-zA-Z0-9\\-._~]{1,100}$");

        readonly ILocalUser _user;

        public LocalSavedGameClient(ILocalUser user)
        {
            _user = user;
        }

        static Action<S, T> Later<S, T>(Action<S, T> answer)
        {
            return (status, result) => UnityEngine.AsyncOperation.Queue(new UnityEngine.AsyncOperation(), () => answer(status, result));
        }

        static string Folder
        {
            get
            {
                return Path.Combine(UnityEngine.Application.persistentDataPath, "SavedGames");
            }
        }

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
        {
            completedCallback = Later(completedCallback);
            if (!_user.authenticated)
            {
                completedCallback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            if (filename == null || !ValidFilename.IsMatch(filename))
            {
                completedCallback(SavedGameRequestStatus.BadInputError, null);
                return;
            }

            // There is one copy, so there is no conflict to resolve.
            Metadata game = new Metadata(filename);
            try
            {
                string metaPath = Path.Combine(Folder, filename + ".meta");
                if (File.Exists(metaPath))
                {
                    string[] lines = File.ReadAllLines(metaPath);
                    game.TotalTimePlayed = TimeSpan.FromTicks(long.Parse(lines[0]));
                    game.Description = lines.Length > 1 ? lines[1] : string.Empty;
                }
            }
            catch (Exception e) when (e is IOException || e is FormatException || e is UnauthorizedAccessException)
            {
                completedCallback(SavedGameRequestStatus.InternalError, null);
                return;
            }
            game.IsOpen = true;
            completedCallback(SavedGameRequestStatus.Success, game);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            callback = Later(callback);
            Metadata game = metadata as Metadata;
            if (!_user.authenticated)
            {
                callback(SavedGameRequestStatus.AuthenticationError, metadata);
                return;
            }
            if (game == null || !game.IsOpen || updatedBinaryData == null)
            {
                callback(SavedGameRequestStatus.BadInputError, metadata);
                return;
            }

            Metadata written = new Metadata(game.Filename);
            written.Description = updateForMetadata.UpdatedDescription ?? game.Description;
            written.TotalTimePlayed = updateForMetadata.UpdatedPlayedTime ?? game.TotalTimePlayed;
            try
            {
                Directory.CreateDirectory(Folder);
                File.WriteAllBytes(Path.Combine(Folder, game.Filename + ".bin"), updatedBinaryData);
                File.WriteAllLines(Path.Combine(Folder, game.Filename + ".meta"),
                    new[] { written.TotalTimePlayed.Ticks.ToString(), (written.Description ?? string.Empty).Replace('\n', ' ') });
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                callback(SavedGameRequestStatus.InternalError, metadata);
                return;
            }

            // A committed game is closed; it must be opened again to be used.
            game.IsOpen = false;
            callback(SavedGameRequestStatus.Success, written);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            completedCallback = Later(completedCallback);
            Metadata game = metadata as Metadata;
            if (!_user.authenticated)
            {
                completedCallback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            if (game == null || !game.IsOpen)
            {
                completedCallback(SavedGameRequestStatus.BadInputError, null);
                return;
            }

            // A saved game never written holds no data yet.
            byte[] data;
            try
            {
                string dataPath = Path.Combine(Folder, game.Filename + ".bin");
                data = File.Exists(dataPath) ? File.ReadAllBytes(dataPath) : new byte[0];
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                completedCallback(SavedGameRequestStatus.InternalError, null);
                return;
            }
            completedCallback(SavedGameRequestStatus.Success, data);
        }

        class Metadata : ISavedGameMetadata
        {
            public Metadata(string filename)
            {
                Filename = filename;
                Description = string.Empty;
            }

            public bool IsOpen { get; set; }
            public string Filename { get; private set; }
            public string Description { get; set; }
            public TimeSpan TotalTimePlayed { get; set; }
        }
    }
}
