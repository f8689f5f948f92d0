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
            // The game's random draws (shakes, drops, awards) repeat from run to run.
            UnityEngine.Random.InitState(1);
        }

        public virtual void Dispose()
        {
            Clear();
            ResetGame();
        }

        static void Clear()
        {
            foreach (var o in Resources.FindObjectsOfTypeAll(typeof(GameObject)))
                UnityEngine.Object.DestroyImmediate(o);
        }

        // The game's plain singletons and its start-up flag begin anew for the next test, as in a new
        // process (after the test: field initialisers of a test class run before this base class).
        static void ResetGame()
        {
            foreach (var t in typeof(Framework).Assembly.GetTypes())
                if (t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(TSingleton<>))
                    t.BaseType.GetField("_Instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
            typeof(Framework).GetField("_startup", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, false);
            // What one test sets on the engine does not carry over to the next.
            typeof(Application).GetProperty("quitRequested").SetValue(null, false);
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Time.timeScale = 1f;
            foreach (var e in typeof(Application).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic))
                if (typeof(Delegate).IsAssignableFrom(e.FieldType))
                    e.SetValue(null, null);
            UnityEngine.Input.ResetInputAxes();
            typeof(UnityEngine.VR.InputTracking).GetField("s_Tracked", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, false);
        }
    }
}
