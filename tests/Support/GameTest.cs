// Test support: each test gets its own persistentDataPath and starts on an empty engine.
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace TELRATO.Tests
{
    public abstract class GameTest : IDisposable
    {
        protected readonly string DataPath;

        protected GameTest()
        {
            // LogManager climbs four folders up from persistentDataPath, as on a device.
            DataPath = Path.Combine(Path.GetTempPath(), "telrato-tests", Guid.NewGuid().ToString("N"), "Android", "data", "TELRATO", "files");
            Directory.CreateDirectory(DataPath);
            Environment.SetEnvironmentVariable("TELRATO_DATA_PATH", DataPath);
            Clear();
        }

        public virtual void Dispose()
        {
            Clear();
        }

        static void Clear()
        {
            foreach (var o in Resources.FindObjectsOfTypeAll(typeof(GameObject)))
                UnityEngine.Object.DestroyImmediate(o);
            // What one test sets on the engine does not carry over to the next.
            typeof(Application).GetProperty("quitRequested").SetValue(null, false);
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Time.timeScale = 1f;
            UnityEngine.Input.ResetInputAxes();
        }
    }
}
