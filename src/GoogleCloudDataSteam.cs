/*
 * Routes save text to cloud storage through the GPGSManager singleton, asynchronously. Load and
 * Save only start a request, and they return true once the manager exists, is logged in and is not
 * busy. The outcome arrives later in OnLoadResult or OnSaveResult, which set the inherited state
 * and pass the result flag to the optional public callbacks.
 */
using System;

namespace TELRATO
{
    public class GoogleCloudDataSteam : IGameDataStream
    {
        public bool loadResult = false;
        public Action<bool> _saveCallback;
        public Action<bool> _loadCallback;

        public GoogleCloudDataSteam()
        {
        }

        public override bool Load()
        {
            IsLoaded = false;

            if (!GPGSManager.IsExist())
            {
                return false;
            }

            if (!GPGSManager.GetInstance.CheckLogin())
            {
                return false;
            }

            if (GPGSManager.GetInstance.Using())
            {
                return false;
            }

            GPGSManager.GetInstance.LoadFromCloud(_streamName, OnLoadResult);
            return true;
        }

        void OnLoadResult(bool rt, string data)
        {
            // IsLoaded becomes true even when rt is false; loadResult carries the actual outcome.
            _readData = data;
            loadResult = rt;
            IsLoaded = true;
            if (_loadCallback != null)
            {
                _loadCallback(rt);
            }
        }

        public override bool Save(string saveData)
        {
            if (!GPGSManager.IsExist())
            {
                return false;
            }

            if (!GPGSManager.GetInstance.CheckLogin())
            {
                return false;
            }

            if (GPGSManager.GetInstance.Using())
            {
                return false;
            }

            GPGSManager.GetInstance.SaveToCloud(_streamName, saveData, OnSaveResult);

            return true;
        }

        void OnSaveResult(bool rt)
        {
            IsLoaded = true;
            if (_saveCallback != null)
            {
                _saveCallback(rt);
            }
        }

        /// <summary>
        /// Overwrites the cloud copy with an empty string and discards Save's started-or-not flag.
        /// </summary>
        public override void Reset()
        {
            Save(string.Empty);
        }
    }
}
