using AlnoTo;
using Auto3dBuilderServer.tools;
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;

namespace Auto3dBuilderServer
{
    /// <summary>
    /// Start of the model builder as a server: CADBuilderConfig from the appSettings, one SwMaster over the CAD
    /// program, its log and state callbacks printed, and each HTTP POST body on the loopback prefix of the "prefix"
    /// setting run as one mission through SwMaster.runBuild, one at a time, answered with the result JSON.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            var master = new SwMaster(ReadConfig(), new SolidWorks.Interop.sldworks.SldWorks());
            master.addBuilderAddLogEvents(Console.Write);
            master.addStateChangeEvents((state, builder) => Console.WriteLine("[state] " + state));
            string prefix = ConfigurationManager.AppSettings["prefix"];
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("Model builder serving missions on " + prefix);
            Serve(listener, master);
        }

        public static CADBuilderConfig ReadConfig()
        {
            var settings = ConfigurationManager.AppSettings;
            return new CADBuilderConfig
            {
                solidworksAppExePath = settings["solidworksAppExePath"],
                matLibPath = Local(settings["matLibPath"]),
                DrawingPath = Local(settings["DrawingPath"]),
                rootSourceFilePath = Local(settings["rootSourceFilePath"]),
                rootTargetFilePath = Local(settings["rootTargetFilePath"]),
                preSubModelPath = settings["preSubModelPath"],
                businessKey = settings["businessKey"],
                httpClientUrl = settings["httpClientUrl"],
                sleepTime = settings["sleepTime"],
                CurrentMemory = settings["CurrentMemory"],
                occ = settings["occ"],
                SWedition = settings["SWedition"],
                modelingServerSign = settings["modelingServerSign"],
                maxAssemblyProcess = settings["maxAssemblyProcess"],
            };
        }

        /// <summary>A path setting relative to the program's folder made absolute (Mono maps \ only in absolute paths).</summary>
        private static string Local(string path) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);

        /// <summary>Answers requests one after another until the listener is stopped.</summary>
        public static void Serve(HttpListener listener, SwMaster master)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                int status = 200;
                string reply;
                try
                {
                    if (context.Request.HttpMethod != "POST") throw new InvalidOperationException("POST a mission");
                    string body;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                    master.runBuild(JsonObject.Parse(body), out Json result);
                    reply = result.getJson();
                }
                catch (Exception ex)
                {
                    status = 500;
                    reply = ex.Message;
                }
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.StatusCode = status;
                context.Response.ContentType = status == 200 ? "application/json; charset=utf-8" : "text/plain; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }
    }
}
