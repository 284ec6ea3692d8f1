// Console start of the stand-in for the merchant's selection service (see Server.cs), which cannot be had here.
using System;
using System.IO;
using System.Threading;

namespace SelectorService
{
    /// <summary>
    /// Console start of the selection service stand-in: SelectorService.exe [port] [data file].
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            string dataFile = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "selector-data.json");
            var server = new Server(port, dataFile);
            server.Start();
            Console.WriteLine("Selection service stand-in on " + server.Base + "/api/ (login page " + server.Base + "/login)");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
