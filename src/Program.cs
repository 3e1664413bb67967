/*
 * Runs a WebSocket server hosting Laputa at the root path. It prints each DataPassed event as
 * tab-separated action, data and url, and copies every console line into Laputa's static action
 * until input ends.
 */
using System;
using WebSocketSharp.Server;

namespace JumpVideo
{
    public class Program
    {
        public static WebSocketServer Start(string url)
        {
            WebSocketServer server = new WebSocketServer(url);
            server.AddWebSocketService<Laputa>("/");
            server.Start();
            return server;
        }

        public static void Main(string[] args)
        {
            // Without an argument the server listens on localhost port 4649; the tests start their
            // own on 4650.
            WebSocketServer server = Start(args.Length > 0 ? args[0] : "ws://localhost:4649");
            Laputa.DataPassed += (sender, e) => Console.WriteLine(e.Action + "\t" + e.Data + "\t" + e.Url);
            string line;
            // Each typed line becomes the pending action; an empty line clears it.
            while ((line = Console.ReadLine()) != null)
            {
                Laputa.action = line.Trim();
            }
            server.Stop();
        }
    }
}
