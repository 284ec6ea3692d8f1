/*
 * Base class for the builder tests. Each test gets a SwMaster over a new SldWorks object, with a
 * configuration that points at the samples and at a work folder of its own, while uploads and
 * downloads go through the ServiceFixture's HTTP server. Stored places bytes in that server's
 * Files map and returns the URL a mission downloads from. Run serializes an anonymous mission,
 * runs it and returns the result JSON.
 */
using AlnoTo;
using Auto3dBuilderServer.tools;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SolidWorks.Interop.sldworks;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Tests.Service;

namespace Tests.Builder
{
    /// <summary>
    /// Runs missions as the builder's server does: the JSON body parsed and handed to SwMaster.runBuild, over the CAD
    /// stand-in, with the selection service stand-in as file storage. Work folders are new for every test.
    /// </summary>
    public abstract class BuilderTestBase : IDisposable
    {
        /// <summary>
        /// The sample models, the material library and the drawing template are read from a samples
        /// folder beside the test assembly.
        /// </summary>
        protected static readonly string Samples = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "samples");
        protected readonly ServiceFixture service;
        /// <summary>
        /// Field initializers run before the constructor body, so Config, which the constructor
        /// calls, already sees this folder. xUnit builds a new instance for each test.
        /// </summary>
        protected readonly string work = Path.Combine(Path.GetTempPath(), "builder-tests", Guid.NewGuid().ToString("N"));
        protected readonly SwMaster master;

        protected BuilderTestBase(ServiceFixture service)
        {
            this.service = service;
            master = new SwMaster(Config(), new SldWorks());
        }

        public void Dispose()
        {
            // Tests that never build leave no work folder, so the check comes first.
            if (Directory.Exists(work)) Directory.Delete(work, true);
        }

        protected CADBuilderConfig Config() => new CADBuilderConfig
        {
            matLibPath = Path.Combine(Samples, "materials.sldmat"),
            DrawingPath = Path.Combine(Samples, "drawing.drwdot"),
            rootSourceFilePath = Path.Combine(work, "source"),
            rootTargetFilePath = Path.Combine(work, "target"),
            preSubModelPath = Path.GetTempPath(),
            businessKey = "builder-tests",
            httpClientUrl = service.Base + "/api/file/upload",
            sleepTime = "0",
            CurrentMemory = "100000000000",
            occ = "",
            SWedition = "2020",
            modelingServerSign = "tests",
            maxAssemblyProcess = "2",
        };

        /// <summary>Puts a sample into the file storage and gives its URL.</summary>
        protected string Stored(string sample, byte[] bytes = null)
        {
            // A fresh GUID segment keeps repeated stores of one sample apart, and putting the
            // sample name last makes the URL end in its file name and extension.
            string key = "builder/" + Guid.NewGuid().ToString("N") + "/" + sample;
            // Passing bytes lets a test serve altered or broken content under a sample's name.
            service.Server.Files[key] = bytes ?? File.ReadAllBytes(Path.Combine(Samples, sample));
            return service.Base + "/files/" + key;
        }

        protected JObject Run(object mission, out ModelBuildResult res)
        {
            // The JSON round trip turns the anonymous object into the same kind of JsonObject that
            // a posted body gives, and @params becomes a "params" field.
            res = master.runBuild(JsonObject.Parse(JsonConvert.SerializeObject(mission)), out Json result);
            return JObject.Parse(result.getJson());
        }

        protected static string Fetch(string url)
        {
            using (var client = new WebClient { Encoding = Encoding.UTF8 }) return client.DownloadString(url);
        }

        /// <summary>
        /// Missions expect params as an array of groups, each holding a step list; this builds a
        /// single group.
        /// </summary>
        protected static object Steps(params object[] steps) => new[] { new { step = steps } };

        protected static object Step(string driveType, string interfaceName, object value, string id = "") =>
            new { driveType, interfaceName, name = interfaceName, value, model_interface_id = id };

        protected static string NewId() => Guid.NewGuid().ToString("N");

        /// <summary>
        /// First throws when no dimension has that name, which fails the test.
        /// </summary>
        protected static double Dim(JObject model, string name) => (double)model["dimensions"].First(d => (string)d["name"] == name)["value"];

        protected static JToken Feature(JObject model, string name) => model["features"].First(f => (string)f["name"] == name);

        /// <summary>The part with keyConfig 大, a variable, linear and angular dimensions, a pattern count, a material,
        /// a feature and a folder suppressed.</summary>
        protected object PartRebuild(string requestType, string material = "普通碳钢") => new
        {
            type = "rebuild", fileName = "part.SLDPRT", requestId = NewId(), requestKey = "k", requestType,
            ossUrl = Stored("part.SLDPRT"), modelingType = 0,
            @params = Steps(Step("keyConfig", "", "大"), Step("var", "宽度", 55, "s1"), Step("dim", "D1@凸台-拉伸1", 12, "s2"),
                Step("dim", "D1@草图2", 60, "s3"), Step("arrayC", "D1@阵列(圆周)1", 6, "s4"), Step("material", "", material, "s5"),
                Step("visiable", "倒角1", 0, "s6"), Step("groupVisiable", "孔组", 0, "s7")),
        };
    }
}
