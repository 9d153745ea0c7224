using System;
using System.Diagnostics;
using System.Threading;
using Telrinia.Server;
using UnityEngine.SceneManagement;
using UnityStandIn;

namespace Telrinia.Example
{
    /// <summary>
    /// What the engine does when the app starts: the scene table is set, the game's addresses point at the server,
    /// a scene is loaded and the player runs.
    /// </summary>
    public static class GameStart
    {
        public const string EntryScene = "Scenes/GameEntryScene";

        /// <summary>Simulated seconds that take a first start from the entry scene into the next scene.</summary>
        public const float DefaultSeconds = 3f;

        /// <summary>Without a server the game's addresses stay where TELRINIA_URL_MAP already points.</summary>
        public static void Boot(GameServer server)
        {
            if (server != null)
            {
                System.Environment.SetEnvironmentVariable("TELRINIA_URL_MAP", server.UrlMap);
            }
            SceneTable.Define();
        }

        public static void Load(string scene)
        {
            SceneManager.LoadScene(scene);
        }

        /// <summary>
        /// Runs the player frame by frame at the pace of the clock, as a phone does, so that the server's answers
        /// arrive after as many frames as they would there.
        /// </summary>
        public static void Run(float seconds)
        {
            var clock = Stopwatch.StartNew();
            var frames = (int)Math.Ceiling(seconds / PlayerLoop.FrameSeconds - 1e-4);
            for (var frame = 1; frame <= frames && !PlayerLoop.HasQuit; frame++)
            {
                PlayerLoop.Step();
                var ahead = TimeSpan.FromSeconds(frame * PlayerLoop.FrameSeconds) - clock.Elapsed;
                if (ahead > TimeSpan.Zero)
                {
                    Thread.Sleep(ahead);
                }
            }
        }
    }
}
