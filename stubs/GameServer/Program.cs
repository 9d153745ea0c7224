// Console start of the game server stand-in: `dotnet run --project stubs/GameServer -- <port>` serves on
// 127.0.0.1:<port> (0 or nothing = a free port) until Ctrl+C, and prints each request it answers.
using System;
using System.Globalization;
using System.Threading;

namespace Telrinia.Server
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 0;
            if (args.Length > 1 || (args.Length == 1 &&
                !int.TryParse(args[0], NumberStyles.None, CultureInfo.InvariantCulture, out port)) || port > 65535)
            {
                Console.Error.WriteLine("usage: GameServer [port]");
                return 2;
            }

            using (var server = GameServer.Start(port))
            using (var stop = new ManualResetEventSlim())
            {
                server.RequestHandled += line => Console.WriteLine(line);
                Console.CancelKeyPress += (sender, e) =>
                {
                    e.Cancel = true;
                    stop.Set();
                };
                Console.WriteLine("Game server on " + server.BaseUrl);
                Console.WriteLine("TELRINIA_URL_MAP=" + server.UrlMap);
                stop.Wait();
            }
            return 0;
        }
    }
}
