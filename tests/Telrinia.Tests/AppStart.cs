using System;
using Telrinia.Example;
using Telrinia.Server;
using UnityEngine;
using Xunit;

namespace Telrinia.Tests
{
    /// <summary>
    /// An app start as `dotnet run --project example` does it: boot with the server's URL map, load GameEntryScene,
    /// run the player for simulated seconds. The server is the test's own, handed in through the process.
    /// </summary>
    public static class AppStart
    {
        private const string ServerKey = "Telrinia.Tests.AppStart.Server";

        // The app start sees the test's server through the process, not through its own (freshly loaded) statics.
        public static GameServer Server => (GameServer)AppContext.GetData(ServerKey);

        public static void Run(GameServer server, DataDir dir, Action scenario)
        {
            // AppContext data is shared by the whole process, so the scenario's freshly loaded
            // copy of this class can read the server set here.
            AppContext.SetData(ServerKey, server);
            GameRun.Start(dir, scenario);
        }

        public static void Enter()
        {
            // Server comes from AppContext, so this only works inside Run, after SetData.
            GameStart.Boot(Server);
            GameStart.Load(GameStart.EntryScene);
            GameStart.Run(GameStart.DefaultSeconds);
        }

        // Runs the player at the clock's pace (server answers arrive) until the condition holds or the time is up.
        public static void RunUntil(Func<bool> condition, float seconds)
        {
            // The condition is checked before each 0.1 s step, so nothing runs if it already
            // holds; if time runs out, the Assert below fails.
            for (var waited = 0f; waited < seconds && !condition(); waited += 0.1f)
            {
                GameStart.Run(0.1f);
            }
            Assert.True(condition());
        }

        public static void EnterWithTutorialFinished()
        {
            // Saved before Enter, so the boot already reads the tutorial as finished.
            PlayerPrefs.SetInt("TutorialCompleteStatus", (int)TutorialStatus.Finish);
            PlayerPrefs.Save();
            Enter();
        }
    }
}
