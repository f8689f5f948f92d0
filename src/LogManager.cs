/*
 * Keeps the last ten Unity log messages and, when an exception is logged, reports them together
 * with device and graphics details. CaptureLogThread receives every message from Unity's threaded
 * log callback and from AppDomain unhandled exceptions, and buffers them under a lock on
 * _listLogData. An exception on the main thread is handled at once. One from another thread only
 * raises _bPendingSend, which Update picks up on the main thread. GetLog turns the buffer into a
 * JSON report, which SendProcess uploads when the network is reachable and otherwise writes to a
 * file; Init later uploads that file and empties it. Start must run before capture works, since it
 * records the main thread and hooks both sources.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TELRATO
{
    public class LogManager : PrefabSingleton<LogManager>
    {
        /// <summary>
        /// Static Instance
        /// </summary >
        public static new LogManager instance
        {
            get
            {
                // Under the shared _lock, the first access stores whatever InstanceHelper returns
                // for "Common/LogManager", and later accesses return that cached value; the new
                // modifier hides the base class's instance property.
                lock (_lock)
                {
                    if (_Instance == null)
                    {
                        _Instance = InstanceHelper("Common/LogManager");
                    }

                    return _Instance;
                }
            }
        }

        /// <summary>
        /// Capacity of the log buffer; once ten entries are held, each new one drops the oldest.
        /// </summary>
        private const int                   _MAXCOUNT = 10;
        /// <summary>
        /// File name that GetFullPath uses for the offline copy of a report.
        /// </summary>
        private const string                _fileName = "IXRENIX2Log.txt";
        /// <summary>
        /// Must be true for OnApplicationQuit to send the buffered log.
        /// </summary>
        private bool                        _bSend;
        /// <summary>
        /// Reported as G_Version_Code; set in the Inspector or through SetBundleVersionCode.
        /// </summary>
        [SerializeField]
        private int                         _bundleVersionCode = 0;
        /// <summary>
        /// Buffer of recent entries, oldest first; also the lock object shared by CaptureLogThread
        /// and Update.
        /// </summary>
        private List<LogData>               _listLogData = new List<LogData>(_MAXCOUNT);
        /// <summary>
        /// Id of the thread that ran Start, used to tell main-thread exceptions from others.
        /// </summary>
        private int                         _mainThreadId;
        /// <summary>
        /// Set by CaptureLogThread when an exception arrives off the main thread; volatile so
        /// Update can read it without taking the lock first.
        /// </summary>
        private volatile bool               _bPendingSend;

        public void SetBundleVersionCode(int bundleVersionCode)
        {
            _bundleVersionCode = bundleVersionCode;
        }

        void Start()
        {
            // Start runs on Unity's main thread, so this id is what later callbacks compare
            // against.
            _mainThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            // The threaded variant may be invoked from any thread, which is why capture locks the
            // buffer and checks the thread id.
            Application.logMessageReceivedThreaded += CaptureLogThread;
        }

        void Update()
        {
            // Cheap early exit each frame; the flag is read before locking.
            if (false == _bPendingSend)
            {
                return;
            }

            lock (_listLogData)
            {
                // Same rule as the main-thread path in CaptureLogThread: send only when the oldest
                // entry is not itself an exception, then empty the buffer either way. Running this
                // from Update keeps StartCoroutine, the file writes and the Android calls on the
                // main thread.
                _bPendingSend = false;
                if (_listLogData.Count > 0 && _listLogData[0]._logType != LogType.Exception)
                {
                    SendProcess();
                }
                _listLogData.Clear();
            }
        }

        void CurrentDomain_UnhandledException(object sender, System.UnhandledExceptionEventArgs e)
        {
            // ExceptionObject may be any object; non-Exception values are dropped.
            if (false == e.ExceptionObject is Exception)
            {
                return;
            }

            Exception exception = e.ExceptionObject as Exception;
            // The marker prefix sets these entries apart in the report from exceptions logged
            // through Unity.
            var condition = ">>>> UnhandledException <<<<\n" + exception.Message;
            CaptureLogThread(condition, exception.StackTrace, LogType.Exception);
        }

        void CaptureLogThread(string condition, string stacktrace, LogType type)
        {
            LogData cLogData = new LogData();
            cLogData._condition = condition;
            cLogData._stacktrace = stacktrace;
            cLogData._logType = type;

            lock (_listLogData)
            {
                // Example: with ten entries held, a new one removes index 0 and is then appended,
                // so the count stays at ten.
                if(_listLogData.Count == _MAXCOUNT)
                {
                    _listLogData.RemoveAt(0);
                }

                // Inserting at Count appends, keeping the list oldest first.
                _listLogData.Insert(_listLogData.Count, cLogData);

                // Only exceptions trigger a report; other types just stay buffered.
                switch (type)
                {
                    case LogType.Exception:
                        {
                            // Off the main thread the work is deferred to Update through
                            // _bPendingSend, and the buffer is left intact until then.
                            if (System.Threading.Thread.CurrentThread.ManagedThreadId != _mainThreadId)
                            {
                                _bPendingSend = true;
                                break;
                            }
                            // Example: buffering Log, Warning, Exception puts a Log at index 0, so
                            // a report is sent. An exception that arrives right after a clear sits
                            // alone at index 0, so nothing is sent and it is discarded.
                            if(_listLogData[0]._logType != LogType.Exception)
                            {
                                SendProcess();
                            }
                            // Cleared either way, so the next report starts from fresh entries.
                            _listLogData.Clear();
                        }
                        break;
                }
                
            }
        }

        void SendProcess()
        {
            // LOG
            var log = GetLog();

            if (string.IsNullOrEmpty(log))
            {
                return;
            }

            // With any network reachability the report is uploaded; with none it is written to the
            // file that Init uploads later.
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                Send(log);
            }
            else
            {
                Create(log);
            }
        }

        void OnApplicationQuit()
        {
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
            Application.logMessageReceivedThreaded -= CaptureLogThread;

            // Both handlers are removed first so nothing is captured during shutdown; a final
            // report goes out only when _bSend is true.
            if (false == _bSend)
            {
                return;
            }

            SendProcess();
        }

        string GetLog()
        {
            // Builds one pretty-printed JSON object. It holds G_ fields with the UTC time, app
            // version, bundle version code and device and graphics details, followed by G_Log.
            JsonWriter jsonWriter = new JsonWriter();

            jsonWriter.PrettyPrint = true;

            jsonWriter.WriteObjectStart();
            jsonWriter.WritePropertyName("G_Date");
            // The date, version code and graphics device type are written as strings; the memory
            // sizes and the graphics ids are written as numbers.
            JsonMapper.ToJson(DateTime.UtcNow.ToString(), jsonWriter);
            jsonWriter.WritePropertyName("G_Version");
            JsonMapper.ToJson(Application.version, jsonWriter);
            jsonWriter.WritePropertyName("G_Version_Code");
            JsonMapper.ToJson(_bundleVersionCode.ToString(), jsonWriter);
            jsonWriter.WritePropertyName("G_DeviceModel");
            JsonMapper.ToJson(SystemInfo.deviceModel, jsonWriter);
            jsonWriter.WritePropertyName("G_DeviceName");
            JsonMapper.ToJson(SystemInfo.deviceName, jsonWriter);
            jsonWriter.WritePropertyName("G_DeviceUniqueIdentifier");
            JsonMapper.ToJson(SystemInfo.deviceUniqueIdentifier, jsonWriter);
            jsonWriter.WritePropertyName("G_GraphicsDeviceID");
            JsonMapper.ToJson(SystemInfo.graphicsDeviceID, jsonWriter);
            jsonWriter.WritePropertyName("G_GraphicsDeviceName");
            JsonMapper.ToJson(SystemInfo.graphicsDeviceName, jsonWriter);
            jsonWriter.WritePropertyName("G_GraphicsDeviceKind");
            JsonMapper.ToJson(SystemInfo.graphicsDeviceType.ToString(), jsonWriter);
            jsonWriter.WritePropertyName("G_GraphicsDeviceVendor");
            JsonMapper.ToJson(SystemInfo.graphicsDeviceVendor, jsonWriter);
            jsonWriter.WritePropertyName("G_GraphicsDeviceVendorID");
            JsonMapper.ToJson(SystemInfo.graphicsDeviceVendorID, jsonWriter);
            jsonWriter.WritePropertyName("G_GraphicsDeviceVersion");
            JsonMapper.ToJson(SystemInfo.graphicsDeviceVersion, jsonWriter);
            jsonWriter.WritePropertyName("G_GraphicsMemorySize");
            JsonMapper.ToJson(SystemInfo.graphicsMemorySize, jsonWriter);
            jsonWriter.WritePropertyName("G_OperatingSystem");
            JsonMapper.ToJson(SystemInfo.operatingSystem, jsonWriter);
            jsonWriter.WritePropertyName("G_SystemMemorySize");
            JsonMapper.ToJson(SystemInfo.systemMemorySize, jsonWriter);

            jsonWriter.WritePropertyName("G_Log");

            // G_Log holds one string per buffered entry, oldest first, followed by one extra
            // string naming the active scene.
            jsonWriter.WriteArrayStart();

            var stringBuilder = new System.Text.StringBuilder();
            for(int i = 0, nCount = _listLogData.Count; i < nCount; i ++)
            {
                LogData cLogData = _listLogData[i];

                // The builder is reused; resetting Length clears it for each entry.
                stringBuilder.Length = 0;
                stringBuilder.AppendLine("LogType : " + cLogData._logType.ToString());
                stringBuilder.AppendLine("= Condition =");
                stringBuilder.AppendLine(cLogData._condition);
                stringBuilder.AppendLine("= Stacktrace =");
                stringBuilder.AppendLine(cLogData._stacktrace);

                JsonMapper.ToJson(stringBuilder.ToString(), jsonWriter);
            }

            // This is the scene active when the report is built, not when the entries were logged.
            UnityEngine.SceneManagement.Scene cScene = SceneManager.GetActiveScene();

            stringBuilder.Length = 0;
            stringBuilder.AppendLine(string.Empty);
            stringBuilder.AppendLine("======= ActiveScene ======");
            stringBuilder.AppendLine(cScene.name);

            JsonMapper.ToJson(stringBuilder.ToString(), jsonWriter);

            jsonWriter.WriteArrayEnd();

            jsonWriter.WriteObjectEnd();
            

            return jsonWriter.ToString();
        }

        void Send(string log)
        {
            // The upload runs as a coroutine, so Send returns before the request finishes and its
            // outcome is not passed back.
            StartCoroutine(CSend(log));
        }

        IEnumerator CSend(string log)
        {
            var form = new WWWForm();
            Dictionary<string, string> headers = form.headers;
            // The header dictionary from WWWForm is filled with a Basic Authorization value, a
            // JSON content type and the body length.
            headers["Authorization"] = "Basic " + System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("LOG_USER:LOG_PASSWORD"));
            headers["Content-Type"] = "text/json";
            headers["Content-Length"] = log.Length.ToString();

            // Passing a body makes WWW issue a POST; the target URL comes from the
            // TELRATO_LOG_SERVER environment variable, with a built-in fallback when it is unset.
            WWW www = new WWW(Environment.GetEnvironmentVariable("TELRATO_LOG_SERVER") ?? "http://203.0.113.10:31000", System.Text.Encoding.UTF8.GetBytes(log), headers);

            // Waits until the request completes before releasing it.
            yield return www;

            www.Dispose();
        }
        void Create(string log)
        {
            var path = GetFullPath();

            // FileMode.Create replaces any earlier content, so the file holds only the most
            // recently written report.
            using (FileStream fileStream = new FileStream(GetFullPath(), System.IO.FileMode.Create, System.IO.FileAccess.Write))
            {
                using (StreamWriter streamWriter = new StreamWriter(fileStream, System.Text.Encoding.UTF8))
                {
                    streamWriter.WriteLine(log);
                    streamWriter.Close();
                }
            }

            // The rest runs only on Android, where the file is passed to
            // MediaScannerConnection.scanFile so the system indexes it.
            if (Application.platform != RuntimePlatform.Android)
            {
                return;
            }

            // Each Java object is released by its using block, and a null at any step returns
            // without scanning. The external storage directory is fetched only as one of these
            // checks; its value is not passed to the scan.
            using (AndroidJavaClass jcUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                if (null == jcUnityPlayer)
                {
                    return;
                }

                using (AndroidJavaObject joActivity = jcUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    if (null == joActivity)
                    {
                        return;
                    }

                    using (AndroidJavaObject joApplication = joActivity.Call<AndroidJavaObject>("getApplicationContext"))
                    {
                        if (null == joApplication)
                        {
                            return;
                        }

                        using (AndroidJavaClass jcMediaScannerConnection = new AndroidJavaClass("android.media.MediaScannerConnection"))
                        {
                            if (null == jcMediaScannerConnection)
                            {
                                return;
                            }

                            using (AndroidJavaClass jcDevEnv = new AndroidJavaClass("android.os.Environment"))
                            {
                                if(null == jcDevEnv)
                                {
                                    return;
                                }

                                using (AndroidJavaObject joExternalStoragePath = jcDevEnv.CallStatic<AndroidJavaObject>("getExternalStorageDirectory"))
                                {
                                    if(null == joExternalStoragePath)
                                    {
                                        return;
                                    }

                                    jcMediaScannerConnection.CallStatic("scanFile", joApplication, new string[] { path }, null, null);
                                }
                            }
                            
                        }
                    }
                }
            }
        }

        string GetFullPath(bool createDic = true)
        {
            // GetParent moves one level above persistentDataPath and each Parent moves one more,
            // so the GunshipVR folder sits four levels up.
            var cDirectoryInfo = System.IO.Directory.GetParent(Application.persistentDataPath).Parent.Parent.Parent;
            string dirPath = cDirectoryInfo.FullName + "/GunshipVR";
            System.IO.DirectoryInfo cConnectionDic = new System.IO.DirectoryInfo(dirPath);
            if (false == cConnectionDic.Exists)
            {
                // With createDic false, a missing folder yields an empty string, which Init treats
                // as no saved report.
                if (createDic)
                {
                    cConnectionDic.Create();
                }
                else
                {
                    return string.Empty;
                }
            }

            return dirPath + "/" + _fileName;
        }

        public void Init()
        {
            // Each check below returns quietly. The permission manager must exist, read access to
            // external storage must be granted and the network must be reachable.
            if (false == PerMissionManager.IsExist())
            {
                return;
            }

             if(false == PerMissionManager.instance.CheckPermission(PerMissionManager.EPermission.READ_EXTERNAL_STORAGE))
            {
                return;
            }

            // InternetCheck
            if(Application.internetReachability == NetworkReachability.NotReachable)
            {
                return;
            }

            string path = GetFullPath(false);

            if(string.IsNullOrEmpty(path))
            {
                return;
            }

            string log = string.Empty;

            if (false == System.IO.File.Exists(path))
            {
                return;
            }

            // Lines are joined with no separator between them.
            using (FileStream fileStream = new FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                using (StreamReader streamReader = new StreamReader(fileStream, System.Text.Encoding.UTF8))
                {
                    string conditionLine;
                    while ((conditionLine = streamReader.ReadLine()) != null)
                    {
                        log += conditionLine;
                    }
                }
            }

            if (string.IsNullOrEmpty(log))
            {
                return;
            }

            // Once the upload has started, Create with an empty string overwrites the file with
            // just a line break, whether or not the upload succeeds. On the next Init that file
            // reads back as empty, and the method returns before sending.
            Send(log);
            Create(string.Empty);
        }

        /// <summary>
        /// Plain holder for one captured message; its fields default to empty strings and
        /// LogType.Log.
        /// </summary>
        class LogData
        {
            public string _condition = string.Empty;
            public string _stacktrace = string.Empty;
            public LogType _logType = LogType.Log;
        }
    }
}
