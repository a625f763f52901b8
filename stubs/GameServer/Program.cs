// Stand-in for the game server: entry point; arguments name the port, the accepted client version and the data.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        /// <summary>
        /// GameServer PORT CLIENT_VERSION STREAMING_ASSETS_DIR [HTTP_PORT [PATCH_DIR]]
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: GameServer PORT CLIENT_VERSION STREAMING_ASSETS_DIR [HTTP_PORT [PATCH_DIR]]");
                return 2;
            }
            ServerData data = new ServerData(args[1], args[2], args.Length > 4 ? args[4] : null);
            Server server = new Server(data);
            server.Start(int.Parse(args[0]));
            if (args.Length > 3)
            {
                new HttpService(server).Start(int.Parse(args[3]));
            }
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
