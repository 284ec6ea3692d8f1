using SelectorService;
using sw_fa_prod_selector_online.Common.Extend;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Xml.Linq;
using Xunit;

namespace Tests.Service
{
    /// <summary>
    /// One selection service stand-in for the whole run, on a free port. The Common library's APIDomain and
    /// LoginUrl settings (App.config beside its DLL, reread on every call) point at it until the run ends.
    /// </summary>
    public class ServiceFixture : IDisposable
    {
        public readonly Server Server;
        /// <summary>http://127.0.0.1:port</summary>
        public readonly string Base;
        private readonly string configFile;
        private readonly string original;

        public ServiceFixture()
        {
            string dir = new ProgramPathHelper().GetProgramPath();
            Server = new Server(FreePort(), Path.Combine(dir, "selector-data.json"));
            Server.Start();
            Base = Server.Base;
            configFile = Path.Combine(dir, "App.config");
            original = File.ReadAllText(configFile);
            PointAt(Base);
        }

        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>Points APIDomain at base + "/api/" and LoginUrl at base + "/login".</summary>
        public void PointAt(string baseUrl)
        {
            var doc = XDocument.Parse(original);
            foreach (var add in doc.Descendants("add"))
            {
                if ((string)add.Attribute("key") == "APIDomain") add.SetAttributeValue("value", baseUrl + "/api/");
                if ((string)add.Attribute("key") == "LoginUrl") add.SetAttributeValue("value", baseUrl + "/login");
            }
            Write(doc.ToString());
        }

        /// Retried while a background log upload of the add-in holds the file open: Mono empties the file before it
        /// finds the file shared, so each try writes the whole text again.
        private void Write(string text)
        {
            for (int tries = 0; ; tries++)
            {
                try
                {
                    File.WriteAllText(configFile, text);
                    return;
                }
                catch (IOException) when (tries < 100)
                {
                    System.Threading.Thread.Sleep(20);
                }
            }
        }

        public void Dispose()
        {
            Write(original);
            Server.Stop();
        }
    }

    [CollectionDefinition("Service")]
    public class ServiceCollection : ICollectionFixture<ServiceFixture>
    {
    }
}
