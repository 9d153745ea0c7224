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
    /// dotnet run --project example [scene] [seconds]: starts the game server stand-in (unless TELRINIA_URL_MAP points
    /// at one already), loads the scene (default Scenes/GameEntryScene), runs the player for the simulated seconds,
    /// quits, and prints the game's log.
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
            // A server TELRINIA_URL_MAP already points at (`dotnet run --project stubs/GameServer -- <port>`) keeps the
            // accounts of kept games from start to start: the start uses it and runs none of its own.
            var urlMap = System.Environment.GetEnvironmentVariable("TELRINIA_URL_MAP");
            using (var server = string.IsNullOrEmpty(urlMap) ? GameServer.Start(port: 0) : null)
            {
                Console.WriteLine("-- server " + (server != null ? server.BaseUrl : urlMap)
                                  + ", data " + Application.persistentDataPath);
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
