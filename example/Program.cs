using System;
using System.Globalization;
using System.IO;
using Telrinia.Server;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandIn;

namespace Telrinia.Example
{
    /// <summary>
    /// dotnet run --project example [scene] [seconds]: starts the game server stand-in, loads the scene
    /// (default Scenes/GameEntryScene), runs the player for the simulated seconds, quits, and prints the game's log.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var scene = args.Length > 0 ? args[0] : GameStart.EntryScene;
            var seconds = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : GameStart.DefaultSeconds;
            // The server keeps its accounts in memory, so without a data folder of the caller's the saves (and the
            // credentials in them) live no longer than it does.
            string ownDataDir = null;
            if (string.IsNullOrEmpty(System.Environment.GetEnvironmentVariable("TELRINIA_DATA_DIR")))
            {
                ownDataDir = Path.Combine(Path.GetTempPath(), "telrinia-example-" + Guid.NewGuid().ToString("N"));
                System.Environment.SetEnvironmentVariable("TELRINIA_DATA_DIR", ownDataDir);
            }
            Log.MessageLogged += (type, message) => Console.WriteLine(type == LogType.Log ? message : type + ": " + message);
            SceneManager.activeSceneChanged += (previous, next) => Console.WriteLine("-- scene " + next.name + " loaded");
            using (var server = GameServer.Start(port: 0))
            {
                Console.WriteLine("-- server " + server.BaseUrl + ", data " + Application.persistentDataPath);
                GameStart.Boot(server);
                GameStart.Load(scene);
                GameStart.Run(seconds);
                PlayerLoop.Quit();
                Console.WriteLine("-- quit after " + seconds.ToString(CultureInfo.InvariantCulture) + " simulated seconds");
            }
            if (ownDataDir != null)
            {
                Directory.Delete(ownDataDir, true);
            }
            return 0;
        }
    }
}
