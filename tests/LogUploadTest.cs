/*
 * Checks that LogManager reports a crash, using a local server whose port is placed in
 * TELRATO_LOG_SERVER. Crash writes a normal log line, then adds a component whose Update throws,
 * and runs one frame. It then removes the component and gives the report three frames. With
 * reachability on, the report must reach the server and hold the earlier line; with NotReachable,
 * it must land in a file instead.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace TELRATO.Tests
{
    // LogManager posts a crash log to the log-server stand-in, or writes it to a file with no network.
    public class LogUploadTest : GameTest
    {
        /// <summary>
        /// Update throws on every frame, so Crash destroys it after one frame to raise exactly one
        /// exception.
        /// </summary>
        class Crasher : MonoBehaviour
        {
            public string message;

            void Update()
            {
                throw new InvalidOperationException(message);
            }
        }

        public LogUploadTest()
        {
            int port = GameServer.Server.Start(0);
            Environment.SetEnvironmentVariable("TELRATO_LOG_SERVER", "http://127.0.0.1:" + port);
        }

        public override void Dispose()
        {
            // Reachability is set back to a network state so later tests do not inherit the
            // offline setting.
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            GameServer.Server.Stop();
            base.Dispose();
        }

        static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
                PlayerLoop.RunFrame();
        }

        static void Crash(string message)
        {
            // This earlier line lets the assertion show that the report carries preceding log
            // output, not only the exception.
            Debug.Log("before the crash");
            var crasher = new GameObject("crasher").AddComponent<Crasher>();
            crasher.message = message;
            Frames(1);
            UnityEngine.Object.DestroyImmediate(crasher.gameObject);
            Frames(3);
        }

        [Fact]
        public void ACrashIsPostedToTheLogServerOrWrittenToAFileWithNoNetwork()
        {
            LogManager log = LogManager.instance;
            Frames(2);
            // The log file sits four directory levels above DataPath, under GunshipVR.
            string file = Path.Combine(Directory.GetParent(DataPath).Parent.Parent.Parent.FullName, "GunshipVR", "IXRENIX2Log.txt");

            Crash("first crash");
            Assert.Contains(GameServer.Server.Logs, l => l.Contains("first crash") && l.Contains("before the crash"));
            Assert.False(File.Exists(file));

            Application.internetReachability = NetworkReachability.NotReachable;
            Crash("second crash");
            Assert.DoesNotContain(GameServer.Server.Logs, l => l.Contains("second crash"));
            Assert.Contains("second crash", File.ReadAllText(file));

            // SendMessage calls OnApplicationQuit on the LogManager's GameObject, as a real quit
            // would.
            log.SendMessage("OnApplicationQuit");
        }
    }
}
