/*
 * Saves and loads the user's game data as a single JSON string through three streams: local,
 * external storage and cloud. OnSave writes the same string to the local stream, to external
 * storage when permission is granted, and then to the cloud. OnLoad prefers the local copy; if
 * that fails it falls back to external storage, copies that text into the local stream, and then
 * parses whichever text it used. Cloud loads report through callbacks and only refresh the local
 * copy, via OnLoadGoogleCloudData.
 */
using System;

namespace TELRATO
{
    /// <summary>
    /// 게임 데이타 파일을 읽는다
    /// </summary>
    public class SaveDataHandler
    {
        protected JsonGameDataParser    _jsonGameDataParser = new JsonGameDataParser();
        protected LocalDataSteam        _localDataStream = new LocalDataSteam();
        protected ExternalDataSave      _externalDataStream = new ExternalDataSave();
        protected GoogleCloudDataSteam  _googleCloudDataSteam = new GoogleCloudDataSteam();
        /// <summary>
        /// Result of the last OnLoad parse; each load sets it to false first, so any early return
        /// leaves it false.
        /// </summary>
        public bool IsLoaded;
        private Action<bool> _loadGoogleCloudDatacallback = null;
        //////////////////////////////////////////////////////////////////////////
        public SaveDataHandler() { }
        //////////////////////////////////////////////////////////////////////////
        public void OnSave()
        {
            // 일반적으로 저장.
            string saveDataString = Singleton<UserData>.instance.OfflineDataToJson();

            // PlayerPrefs에 저장.
            _localDataStream.Save(saveDataString);

            if (PerMissionManager.instance.CheckPermission(PerMissionManager.EPermission.READ_EXTERNAL_STORAGE))
            {
                // 외부에도 저장.
                _externalDataStream.Save(saveDataString);
            }

            // The cloud save gets no callback here, so its result is not reported to OnSave.
            SaveGoogleCloudData(null);
        }

        /// <summary>
        /// 게임데이타 파일을 읽는다.
        /// </summary>
        public bool OnLoad(bool useDialogs = false)
        {
            this.IsLoaded = false;

            IGameDataStream gameDataStream = _localDataStream;

            // 로컬 데이터 로딩이 성공하지 않았을 때
            if (!_localDataStream.Load())
            {
                // Without the permission, a failed local load is not treated as fatal: execution
                // falls through and the local stream's data is parsed anyway.
                if (PerMissionManager.instance.CheckPermission(PerMissionManager.EPermission.READ_EXTERNAL_STORAGE))
                {
                    // 외부 데이터 로딩.
                    if (!_externalDataStream.Load())
                        return false; // 실패.

                    // 외부 데이터 로딩은 성공했을 경우.
                    gameDataStream = _externalDataStream;

                    // 로컬에 저장.
                    _localDataStream.Save(_externalDataStream.ReadData);

                    // 다시 로드.
                    _localDataStream.Load();
                }
            }

            // The parser's result alone decides IsLoaded and the return value; the text comes from
            // the stream that succeeded.
            this.IsLoaded = this._jsonGameDataParser.Parsing(gameDataStream.ReadData);

            return this.IsLoaded;
        }

        /// <summary>
        /// Clears only the local and external copies; the cloud copy is left as it is.
        /// </summary>
        public void OnReset()
        {
            this._localDataStream.Reset();
            this._externalDataStream.Reset();
        }

        public bool SaveGoogleCloudData(Action<bool> callback)
        {
            // The callback is placed on the stream before Save, so Save can report through it; it
            // replaces any callback set earlier.
            _googleCloudDataSteam._saveCallback = callback;
            string saveDataString = Singleton<UserData>.instance.OfflineDataToJson();
            return _googleCloudDataSteam.Save(saveDataString);
        }

        public bool LoadGoogleCloudData(Action<bool> callback)
        {
            _loadGoogleCloudDatacallback = callback;
            // Calls are routed through OnLoadGoogleCloudData so that successful data reaches the
            // local stream before the caller's callback runs.
            _googleCloudDataSteam._loadCallback = new Action<bool>(OnLoadGoogleCloudData);
            return _googleCloudDataSteam.Load();
        }

        /// <summary>
        /// Only copies the cloud text into the local stream; it does not parse it.
        /// </summary>
        public void OnLoadGoogleCloudData(bool rt)
        {
            // PlayerPrefs에 저장.
            if (rt)
                _localDataStream.Save(_googleCloudDataSteam.ReadData);

            // CallBack
            if(_loadGoogleCloudDatacallback != null)
                _loadGoogleCloudDatacallback(rt);

            // Cleared after it runs, so each caller's callback fires at most once.
            _loadGoogleCloudDatacallback = null;
        }
    }
}
