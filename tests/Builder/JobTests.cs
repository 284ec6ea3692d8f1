/*
 * Exercises the check, rebuild, rebuildPlug, preview and extract missions of SwMaster.runBuild,
 * along with its HTTP front end, its error results, its control calls and two helpers, all against
 * the sample part and assembly. Each test builds a mission as an anonymous object and runs it
 * through BuilderTestBase.Run. Where a model was uploaded, it fetches the model back and parses it
 * as JSON to check dimensions, features and configurations. The Service collection shares one
 * ServiceFixture among its classes, and xUnit does not run tests in the same collection in
 * parallel.
 */
using AlnoTo;
using Auto3dBuilderServer;
using Auto3dBuilderServer.tools;
using AlnoTo.core;
using Newtonsoft.Json.Linq;
using SolidWorks.Interop.sldworks;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Tests.Service;
using Xunit;

namespace Tests.Builder
{
    /// <summary>One test per builder job, through SwMaster as its server runs it.</summary>
    [Collection("Service")]
    public class JobTests : BuilderTestBase
    {
        public JobTests(ServiceFixture service) : base(service)
        {
        }

        /// <summary>
        /// A check mission passes its download URL as sourceFilePath rather than ossUrl.
        /// </summary>
        private object Check(params object[] steps) => new
        {
            type = "check", fileName = "part.SLDPRT", requestId = NewId(), sourceFilePath = Stored("part.SLDPRT"), @params = Steps(steps),
        };

        [Fact]
        public void Server_AnswersAPostedMissionWithItsResultJson()
        {
            // The listener takes a FreePort port on the loopback address, apart from the fixture's
            // own server.
            int port = ServiceFixture.FreePort();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            // Program.Serve loops over requests on its own thread. Marking the thread as
            // background keeps it from holding the test process open.
            new Thread(() => Program.Serve(listener, master)) { IsBackground = true }.Start();
            try
            {
                string body = Newtonsoft.Json.JsonConvert.SerializeObject(Check(Step("var", "宽度", 60, "s1")));
                string reply;
                // UploadString posts the mission as the body, and the reply is the same result
                // JSON that Run returns.
                using (var client = new WebClient { Encoding = Encoding.UTF8 }) reply = client.UploadString("http://127.0.0.1:" + port + "/", body);
                var result = JObject.Parse(reply);
                Assert.Equal("Success", (string)result["state"]);
                Assert.True((bool)result["checkResult"][0]["status"]);
            }
            finally
            {
                // Stopping in finally frees the port even when an assertion fails.
                listener.Stop();
            }
        }

        [Fact]
        public void Rebuild_Step_UploadsTheDrivenModelWithoutTheCadName()
        {
            JObject result = Run(PartRebuild("STEP"), out ModelBuildResult res);
            Assert.Equal(ModelBuildResult.Success, res);
            // Mass, area and density come back in modelProperties next to the material that the
            // material step set.
            Assert.Equal("普通碳钢", (string)result["modelProperties"]["material"]);
            Assert.Equal(195, (double)result["modelProperties"]["mass"]);
            Assert.Equal(7000, (double)result["modelProperties"]["area"]);
            Assert.Equal(0.008, (double)result["modelProperties"]["density"]);
            string text = Fetch((string)result["targetFilePath"]);
            Assert.DoesNotContain("SolidWorks", text);
            var model = JObject.Parse(text);
            Assert.Equal("大", (string)model["activeConfiguration"]);
            // Width 55 drives D1@草图1 to 0.055 and D2@草图1 to half of that, 0.0275. The linear 12
            // arrives as 0.012 and the 60 degrees as π/3, so lengths are saved in metres and
            // angles in radians, while the pattern count stays 6.
            Assert.Equal(0.055, Dim(model, "D1@草图1"), 6);
            Assert.Equal(0.0275, Dim(model, "D2@草图1"), 6);
            Assert.Equal(0.012, Dim(model, "D1@凸台-拉伸1"), 6);
            Assert.Equal(Math.PI / 3, Dim(model, "D1@草图2"), 6);
            Assert.Equal(6, Dim(model, "D1@阵列(圆周)1"));
            // The visiable step with 0 suppresses 倒角1, while 异型孔1 and 装饰螺纹线2 are named by no step
            // yet come out suppressed and hidden.
            Assert.True((bool)Feature(model, "倒角1")["suppressed"]);
            Assert.True((bool)Feature(model, "异型孔1")["suppressed"]);
            Assert.True((bool)Feature(model, "装饰螺纹线2")["hidden"]);
        }

        [Theory]
        [InlineData("STL", "STL")]
        [InlineData("GLB", "stl")]
        public void Rebuild_OtherFormats_SaveTheDrivenModel(string requestType, string savedExt)
        {
            object mission = PartRebuild(requestType);
            JObject result = Run(mission, out ModelBuildResult res);
            Assert.Equal(ModelBuildResult.Success, res);
            string id = (string)JObject.FromObject(mission)["requestId"];
            // Config leaves occ empty, so a GLB request writes a .stl file, while the reported
            // target path still ends in the requested extension.
            Assert.EndsWith(id + "." + requestType, (string)result["targetFilePath"]);
            // Exactly one file carrying the request id and the saved extension exists anywhere
            // under the target folder.
            Assert.Single(Directory.GetFiles(Path.Combine(work, "target"), id + "." + savedExt, SearchOption.AllDirectories));
            Assert.Equal(0.055, Dim(JObject.Parse(Fetch((string)result["targetFilePath"])), "D1@草图1"), 6);
        }

        [Fact]
        public void Rebuild_Dwg_DrawsFirstAngleViewsOnASheetSizedFromTheBox()
        {
            JObject result = Run(PartRebuild("DWG"), out ModelBuildResult res);
            Assert.Equal(ModelBuildResult.Success, res);
            var sheet = JObject.Parse(Fetch((string)result["targetFilePath"]))["sheets"][0];
            Assert.Equal("图纸1", (string)sheet["name"]);
            // The sheet measures 0.2 by 0.12, sized from the model's bounding box, and it holds
            // three views in first-angle projection.
            Assert.Equal(0.2, (double)sheet["width"]);
            Assert.Equal(0.12, (double)sheet["height"]);
            Assert.True((bool)sheet["firstAngle"]);
            Assert.Equal(3, sheet["views"].Count());
        }

        [Fact]
        public void Rebuild_MaterialTheLibraryLacks_WarnsAndGreysTheModel()
        {
            JObject result = Run(PartRebuild("SLDPRT", "不锈钢"), out ModelBuildResult res);
            // 不锈钢 is not in materials.sldmat, so the build ends as a Warning with an empty
            // material, and the saved model is coloured grey, 127/255 in its first channel.
            Assert.Equal(ModelBuildResult.Warning, res);
            Assert.Contains("不锈钢材质不存在.", (string)result["msg"]);
            Assert.Equal("", (string)result["modelProperties"]["material"]);
            var model = JObject.Parse(Fetch((string)result["targetFilePath"]));
            Assert.Equal(127 / 255d, (double)model["color"][0], 6);
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void Rebuild_Assembly_DrivesEachSubModel(int modelingType)
        {
            // A subModel step carries nested params instead of a value, and its interfaceName
            // picks the component. Both modelingType values drive each component's own steps.
            JObject result = Run(new
            {
                type = "rebuild", fileName = "assembly.SLDASM", requestId = NewId(), requestType = "SLDASM", ossUrl = Stored("assembly.SLDASM"), modelingType,
                @params = Steps(Step("keyConfig", "", "大"),
                    new { driveType = "subModel", interfaceName = "底板", name = "底板", @params = Steps(Step("var", "长度", 120), Step("dim", "D2@草图1", 30)) },
                    new { driveType = "subModel", interfaceName = "盖板", name = "盖板", @params = Steps(Step("var", "长度", 70)) }),
            }, out ModelBuildResult res);
            Assert.Equal(ModelBuildResult.Success, res);
            // The assembly result has no material property, so the token reads as null.
            Assert.Null(result["modelProperties"]["material"]);
            var model = JObject.Parse(Fetch((string)result["targetFilePath"]));
            Assert.Equal("大", (string)model["activeConfiguration"]);
            // Finds a component by name and returns its embedded model JSON.
            JObject Part(string name) => (JObject)model["components"].First(c => (string)c["name"] == name)["model"];
            // 底板's 长度 120 gives D1@草图1 0.12, its dim step 30 gives 0.03, and 盖板's 长度 70 gives
            // 0.07.
            Assert.Equal(0.12, Dim(Part("底板"), "D1@草图1"), 6);
            Assert.Equal(0.03, Dim(Part("底板"), "D2@草图1"), 6);
            Assert.Equal(0.07, Dim(Part("盖板"), "D1@草图1"), 6);
        }

        [Theory]
        [InlineData(0, 7)]
        [InlineData(1, 0)]
        public void RebuildPlug_DrivesALocalFileIntoTheOutputPath(int modelingType, int equationsLeft)
        {
            // rebuildPlug takes a local sourceFilePath and writes the driven model to outputPath
            // on disk.
            Directory.CreateDirectory(work);
            string source = Path.Combine(work, "plug.SLDPRT"), output = Path.Combine(work, "out.SLDPRT");
            File.Copy(Path.Combine(Samples, "part.SLDPRT"), source);
            Run(new { type = "rebuildPlug", requestType = "SLDPRT", sourceFilePath = source, outputPath = output, modelingType, @params = Steps(Step("dim", "D1@凸台-拉伸1", 15)) },
                out ModelBuildResult res);
            Assert.Equal(ModelBuildResult.Success, res);
            var model = JObject.Parse(File.ReadAllText(output));
            Assert.Equal(0.015, Dim(model, "D1@凸台-拉伸1"), 6);
            // modelingType 0 leaves seven equations in the first configuration, and modelingType 1
            // leaves none.
            Assert.Equal(equationsLeft, model["configurations"][0]["equations"].Count());

            // A normal rebuild on the same SwMaster right after the plug run must still succeed
            // and apply its material.
            JObject after = Run(PartRebuild("SLDPRT"), out res);
            Assert.Equal(ModelBuildResult.Success, res);
            Assert.Equal("普通碳钢", (string)after["modelProperties"]["material"]);
        }

        [Fact]
        public void Check_ReportsEveryStep_AMissingOneFailsOnlyItself()
        {
            JObject result = Run(Check(Step("var", "宽度", 60, "s1"), Step("var", "不存在", 1, "s2"), Step("dim", "D9@草图1", 1, "s3"),
                Step("visiable", "无特征", 1, "s4"), Step("groupVisiable", "无组", 1, "s5"), Step("dim", "D1@凸台-拉伸1", 12, "s6"), Step("unknown", "x", 1, "s7")), out ModelBuildResult res);
            // Steps s2 to s5 name a missing variable, dimension, feature and group, and s7 has an
            // unknown driveType. Each of them fails on its own, s1 and s6 pass, and the mission as
            // a whole is still a Success.
            Assert.Equal(ModelBuildResult.Success, res);
            var checks = result["checkResult"];
            Assert.Equal(new[] { "s1", "s2", "s3", "s4", "s5", "s6", "s7" }, checks.Select(c => (string)c["id"]));
            Assert.Equal(new[] { true, false, false, false, false, true, false }, checks.Select(c => (bool)c["status"]));
            // The messages follow the steps in order, with an empty message for each step that
            // passes.
            Assert.Equal(new[] { "", "变量不存在", "尺寸不存在", "特征不存在", "组不存在.", "", "未知错误" }, checks.Select(c => (string)c["msg"]));
            // The mission message gathers the failures with a position prefix; D9@草图1 is the third
            // step of the first group, so it shows as 1.3.
            Assert.Contains("1.3.[D9@草图1]-尺寸不存在(D9@草图1).;", (string)result["msg"]);
        }

        [Fact]
        public void Preview_UploadsTheModelAndAJpgCover()
        {
            // A preview names its outputs by requestKey, not by requestId.
            string key = NewId();
            JObject result = Run(new { type = "preview", fileName = "part.SLDPRT", requestKey = key, requestType = "glb", ossUrl = Stored("part.SLDPRT") }, out ModelBuildResult res);
            Assert.Equal(ModelBuildResult.Success, res);
            // Because occ is empty, a glb request is previewed as stl, and previewModelExt reports
            // that.
            Assert.Equal("stl", (string)result["previewModelExt"]);
            Assert.EndsWith(key + ".stl", (string)result["targetFilePath"]);
            // The cover is uploaded under the same key with a .jpg extension.
            Assert.EndsWith(key + ".jpg", (string)result["cover"]);
            var model = JObject.Parse(Fetch((string)result["targetFilePath"]));
            // The preview hides 装饰螺纹线1, and the cover document shows configuration 默认.
            Assert.True((bool)Feature(model, "装饰螺纹线1")["hidden"]);
            Assert.Equal("默认", (string)JObject.Parse(Fetch((string)result["cover"]))["activeConfiguration"]);
        }

        [Fact]
        public void Preview_Glb_AConverterThatPrintsMuchStillWritesTheGlb()
        {
            Directory.CreateDirectory(work);
            // The converter is placed as OCC_Data_Exchange.exe in the folder that config.occ
            // names. It is a shell script that writes 200000 zero bytes to standard output, then
            // copies its first argument to its second with backslashes turned into slashes.
            string converter = Path.Combine(work, "OCC_Data_Exchange.exe");
            File.WriteAllText(converter, "#!/bin/sh\nhead -c 200000 /dev/zero\ncp \"$(printf %s \"$1\" | tr '\\\\' /)\" \"$(printf %s \"$2\" | tr '\\\\' /)\"\n");
            // chmod marks the script executable, so this test needs a Unix host.
            System.Diagnostics.Process.Start("chmod", "+x " + converter).WaitForExit();
            CADBuilderConfig config = Config();
            config.occ = work;
            string key = NewId();
            // 200000 bytes is more than a pipe buffer usually holds, so this shows that the run
            // still finishes and reports a .glb target when the converter prints a lot.
            var result = new SwMaster(config, new SldWorks()).runBuild(JsonObject.Parse(Newtonsoft.Json.JsonConvert.SerializeObject(
                new { type = "preview", fileName = "part.SLDPRT", requestKey = key, requestType = "glb", ossUrl = Stored("part.SLDPRT") })), out Json json);
            Assert.Equal(ModelBuildResult.Success, result);
            Assert.EndsWith(key + ".glb", (string)JObject.Parse(json.getJson())["targetFilePath"]);
        }

        [Fact]
        public void Extract_Part_AnswersItsEquationsAndUploadsAnEquationFreeCopy()
        {
            JObject result = Run(new { type = "extract", fileName = "part.SLDPRT", requestId = NewId(), requestType = "SLDPRT", ossUrl = Stored("part.SLDPRT") }, out ModelBuildResult res);
            Assert.Equal(ModelBuildResult.Success, res);
            // A part yields one equation entry with driveType model, which lists its variables and
            // one config entry per configuration.
            var model = result["equation"].Single();
            Assert.Equal("model", (string)model["driveType"]);
            Assert.Equal("宽度", (string)model["params"]["variable"].Single()["name"]);
            var configs = model["params"]["config"];
            Assert.Equal(new[] { "默认", "大" }, configs.Select(c => (string)c["parentConfiguration"]));
            // The single feature's estimate is 1 under 默认 and 0 under 大.
            Assert.Equal(new[] { 1d, 0d }, configs.Select(c => (double)c["features"].Single()["estimate"]));
            // In 大, D1@草图1 is set by the expression "宽度" and evaluates to 80. In 默认, D1@倒角1
            // reports unit 2.
            var width = configs[1]["equations"].First(e => (string)e["name"] == "D1@草图1");
            Assert.Equal("\"宽度\"", (string)width["numerical"]);
            Assert.Equal(80, (double)width["estimate"]);
            Assert.Equal(2, (int)configs[0]["equations"].First(e => (string)e["name"] == "D1@倒角1")["unit"]);
            // noEquationUrl points to an uploaded copy in which every configuration's equations
            // are removed.
            var copy = JObject.Parse(Fetch((string)result["noEquationUrl"]));
            Assert.All(copy["configurations"], c => Assert.Empty(c["equations"]));
        }

        [Fact]
        public void Extract_AnEquationOfADimensionTheModelNoLongerHas_FailsTheExtraction()
        {
            // An equation on D1@圆角1, a dimension the sample part does not have, is appended to the
            // first configuration before the part is stored.
            var part = JObject.Parse(File.ReadAllText(Path.Combine(Samples, "part.SLDPRT")));
            ((JArray)part["configurations"][0]["equations"]).Add(new JObject { ["text"] = "\"D1@圆角1\" = 3" });
            JObject result = Run(new { type = "extract", fileName = "part.SLDPRT", requestId = NewId(), requestType = "SLDPRT", ossUrl = Stored("part.SLDPRT", Encoding.UTF8.GetBytes(part.ToString())) },
                out ModelBuildResult res);
            // This one unresolved equation fails the whole extraction with BuildError.
            Assert.Equal(ModelBuildResult.BuildError, res);
            Assert.Equal("提取方程式错误", (string)result["msg"]);
        }

        [Fact]
        public void Extract_Assembly_AnswersEachSubModelsEquations()
        {
            JObject result = Run(new { type = "extract", fileName = "assembly.SLDASM", requestId = NewId(), requestType = "SLDASM", ossUrl = Stored("assembly.SLDASM") }, out ModelBuildResult res);
            Assert.Equal(ModelBuildResult.Success, res);
            // An assembly yields one subModel entry per component, in component order, each named
            // by its interface.
            Assert.Equal(new[] { "底板", "盖板" }, result["equation"].Select(e => (string)e["interface"]));
            var plate = result["equation"][0]["params"];
            Assert.Equal("subModel", (string)result["equation"][0]["driveType"]);
            // 底板's single equation evaluates to 100 in the first configuration and 150 in the
            // second.
            Assert.Equal(new[] { 100d, 150d }, plate["config"].Select(c => (double)c["equations"].Single()["estimate"]));
            var copy = JObject.Parse(Fetch((string)result["noEquationUrl"]));
            // The equation-free copy also clears the equations inside each embedded component
            // model.
            Assert.All(copy["components"], c => Assert.All(c["model"]["configurations"], k => Assert.Empty(k["equations"])));
        }

        [Fact]
        public void Extract_Assembly_ReadsEachChildsOwnConfigurationAndLeavesOutOneItCannotOpen()
        {
            // The edited assembly moves components[1] to the front as 长底板 and appends a clone of
            // it as 子装配 with its model type set to assembly. Assembly configuration 1 maps 长底板 to
            // the child configuration 默认.
            var asm = JObject.Parse(File.ReadAllText(Path.Combine(Samples, "assembly.SLDASM")));
            var parts = (JArray)asm["components"];
            JToken longer = parts[1], sub = longer.DeepClone();
            // Removing the token before the Insert makes it a move, so the list does not hold both
            // the old and the new position.
            longer.Remove();
            longer["name"] = "长底板";
            parts.Insert(0, longer);
            asm["configurations"][1]["components"]["长底板"] = "默认";
            sub["name"] = "子装配";
            sub["model"]["type"] = "assembly";
            parts.Add(sub);
            ((JArray)parts[1]["model"]["configurations"][1]["equations"]).Add(new JObject { ["text"] = "\"厚度\" = \"D2@草图1\"" });
            // After the insert, parts[1] is 底板, the former first component, and its second
            // configuration gains an equation that defines 厚度 from D2@草图1.
            JObject result = Run(new { type = "extract", fileName = "assembly.SLDASM", requestId = "v1." + NewId(), requestType = "SLDASM",
                ossUrl = Stored("assembly.SLDASM", Encoding.UTF8.GetBytes(asm.ToString())) }, out ModelBuildResult res);
            Assert.Equal(ModelBuildResult.Success, res);
            // The interfaces follow the edited component order.
            Assert.Equal(new[] { "长底板", "底板", "子装配" }, result["equation"].Select(e => (string)e["interface"]));
            var plate = result["equation"][1]["params"];
            // Each assembly configuration reports the child configuration that 底板 uses in it.
            Assert.Equal(new[] { "默认", "大" }, plate["config"].Select(c => (string)c["subConfig"]));
            // 厚度 evaluates to D2@草图1's value in that configuration, which is 20.
            Assert.Equal(20, (double)plate["variable"].First(v => (string)v["name"] == "厚度")["estimate"]);
            // 子装配 cannot be opened, so its entry has no configurations, and the extraction still
            // succeeds.
            Assert.Empty(result["equation"][2]["params"]["config"]);
        }

        [Fact]
        public void ErrorPaths_DownloadOpenAndUnknownType()
        {
            // A port with no server behind it and a key the server does not hold both end as
            // DownloadError.
            Run(new { type = "rebuild", fileName = "part.SLDPRT", requestId = NewId(), requestType = "STEP", ossUrl = "http://127.0.0.1:" + ServiceFixture.FreePort() + "/x.SLDPRT" }, out ModelBuildResult download);
            Assert.Equal(ModelBuildResult.DownloadError, download);
            Run(new { type = "rebuild", fileName = "part.SLDPRT", requestId = NewId(), requestType = "STEP", ossUrl = service.Base + "/files/none/x.SLDPRT" }, out ModelBuildResult notFound);
            Assert.Equal(ModelBuildResult.DownloadError, notFound);
            // Bytes that do not parse as a model download without trouble but fail to open, which
            // gives OpenError and error code 20002 in msg.
            JObject open = Run(new { type = "rebuild", fileName = "part.SLDPRT", requestId = NewId(), requestType = "STEP", ossUrl = Stored("part.SLDPRT", Encoding.UTF8.GetBytes("not a model")) }, out ModelBuildResult opened);
            Assert.Equal(ModelBuildResult.OpenError, opened);
            Assert.Equal("建模异常(errCode:20002);", (string)open["msg"]);
            // An unknown mission type reports DownloadError and returns an empty result object.
            JObject unknown = Run(new { type = "convert" }, out ModelBuildResult other);
            Assert.Equal(ModelBuildResult.DownloadError, other);
            Assert.Empty(unknown.Properties());
        }

        [Fact]
        public void ControlCalls_AndCallbacks()
        {
            var app = new SldWorks();
            var builder = new SwMaster(Config(), app);
            var states = new List<CADBuilderState>();
            var building = new List<ModelBuildState>();
            var log = new StringBuilder();
            builder.addStateChangeEvents((state, b) => states.Add(state));
            builder.addBuildingStateChangeEvnets((state, b) => building.Add(state));
            builder.addBuilderAddLogEvents(text => log.Append(text));
            // Before any mission, IsFree and requestLockSwApp both return false; after one check
            // mission, both return true.
            Assert.False(builder.IsFree());
            Assert.False(builder.requestLockSwApp());
            builder.runBuild(JsonObject.Parse(Newtonsoft.Json.JsonConvert.SerializeObject(Check(Step("var", "宽度", 60)))), out Json _);
            // A check mission passes through Downloading, Opening, Building and Finished in that
            // order, logs its type and counts as one finished mission.
            Assert.Equal(new[] { ModelBuildState.Downloading, ModelBuildState.Opening, ModelBuildState.Building, ModelBuildState.Finished }, building.ToArray());
            Assert.Contains("Type: check", log.ToString());
            Assert.True(builder.IsFree());
            Assert.Equal(1, builder.getState().finishNum);
            Assert.True(builder.requestLockSwApp());
            builder.pause();
            builder.run();
            builder.stop();
            // Earlier state changes come from the run and are skipped. The Pause just before Stop
            // shows that stop passes through Pause.
            Assert.Equal(new[] { CADBuilderState.RequestLock, CADBuilderState.Pause, CADBuilderState.Running, CADBuilderState.Pause, CADBuilderState.Stop }, states.Skip(states.Count - 5).ToArray());
            Assert.Equal(CADBuilderState.Stop, builder.getState().state);
            int errors = 0, warnings = 0;
            // exitSwApp closes the document the app still has open, which leaves ActiveDoc null.
            app.OpenDoc6(Path.Combine(Samples, "part.SLDPRT"), 1, 0, "", ref errors, ref warnings);
            builder.exitSwApp();
            Assert.Null(app.ActiveDoc);
        }

        [Fact]
        public void FileTransferHelper_Download_FetchesOnceKeepsAFileAlreadyThereAndRetriesAFailedOne()
        {
            Directory.CreateDirectory(work);
            string local = Path.Combine(work, "part.SLDPRT");
            // The first download writes the stored bytes to the local path.
            Assert.True(FileTransferHelper.download(Stored("part.SLDPRT"), local));
            Assert.Equal(File.ReadAllBytes(Path.Combine(Samples, "part.SLDPRT")), File.ReadAllBytes(local));
            string unreachable = "http://127.0.0.1:" + ServiceFixture.FreePort() + "/x";
            // An unreachable URL still returns true when the target file already exists, and that
            // file is kept.
            Assert.True(FileTransferHelper.download(unreachable, local));
            string other = Path.Combine(work, "other.SLDPRT");
            // For a file that is not there yet, the same URL returns false, and a later download
            // from a working URL succeeds.
            Assert.False(FileTransferHelper.download(unreachable, other));
            Assert.True(FileTransferHelper.download(Stored("part.SLDPRT"), other));
            Assert.Equal(File.ReadAllBytes(local), File.ReadAllBytes(other));
        }

        [Fact]
        public void OpenCsv_ReadsHeaderAndRowsAndSortsTheViewByTheFirstColumn()
        {
            Directory.CreateDirectory(work);
            string csv = Path.Combine(work, "params.csv");
            File.WriteAllText(csv, "name,value\nb,2\na,1\n");
            // Rows stay in file order with b first, while DefaultView sorts by the first column
            // and puts a first. A missing file returns false.
            Assert.True(SwDefaultStepDriver.OpenCSV(csv, out DataTable table));
            Assert.Equal(new[] { "name", "value" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal("b", table.Rows[0]["name"]);
            Assert.Equal("a", table.DefaultView[0]["name"]);
            Assert.False(SwDefaultStepDriver.OpenCSV(Path.Combine(work, "missing.csv"), out DataTable _));
        }
    }
}
