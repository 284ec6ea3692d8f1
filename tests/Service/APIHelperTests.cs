/*
 * Calls the static APIHelper methods directly against the selection service run by the shared
 * fixture. They cover calls that no window in the UI tests reaches, the log upload, and behaviour
 * when the service cannot be reached. Because the class belongs to the "Service" collection, it
 * shares one server and one App.config rewrite with the UI tests and is not run in parallel with
 * them. Cache.Token is static, so it is cleared on construction and again on disposal, which keeps
 * one test's sign-in from carrying into the next.
 */
using Newtonsoft.Json;
using sw_fa_prod_selector_online.Common.Extend;
using sw_fa_prod_selector_online.Model;
using sw_fa_prod_selector_online.Model.APIReq;
using sw_fa_prod_selector_online.Model.APIRes;
using sw_fa_prod_selector_online.Model.Enumable;
using sw_fa_prod_selector_online.Model.Selector;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace Tests.Service
{
    /// <summary>The APIHelper calls no add-in window test reaches, the service down, and the log upload, against the selection service stand-in.</summary>
    [Collection("Service")]
    public class APIHelperTests : IDisposable
    {
        private readonly ServiceFixture fx;

        /// <summary>
        /// xUnit supplies the single ServiceFixture that the collection definition shares.
        /// </summary>
        public APIHelperTests(ServiceFixture fx)
        {
            this.fx = fx;
            Cache.Token = string.Empty;
        }

        public void Dispose() => Cache.Token = string.Empty;

        /// <summary>
        /// The payload in data is turned back into text and parsed again as T, so one helper serves
        /// object, array and string payloads alike.
        /// </summary>
        private static T Data<T>(ResDatas res) => JsonConvert.DeserializeObject<T>(res.data.ToString());

        /// <summary>The login page's form post, then the token call Login2.LoginAction makes with its reply.</summary>
        private async Task SignInAsync()
        {
            string reply = await new HttpClientHelper().PostJsonFormDataAsync(fx.Base + "/login/with-password",
                new Dictionary<string, string> { { "account", "demo" }, { "password", "demo123" } });
            // The sign-in reply carries an appId and an authCode; the token call exchanges them,
            // and its data is stored as Cache.Token for the calls that follow SignInAsync.
            var cas = JsonConvert.DeserializeObject<LoginCASRes>(reply);
            Cache.Token = (await APIHelper.GetTokenAsync(cas.data.appId, cas.data.authCode)).data.ToString();
        }

        /// <summary>
        /// The GUID folder under temp is never created here, so the path starts out absent and
        /// File.Exists later shows only whether a download wrote to it.
        /// </summary>
        private static string TempFile(string name) => Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), name);

        [Fact]
        public async Task CallsNoWindowMakes_ConstraintsInstallCountPlugBaseAndMerchant()
        {
            await SignInAsync();
            Assert.Equal("Demo Parts Selector", Data<SWPlugBaseRes>(await APIHelper.GetSWPlugBase("1001")).name);
            Assert.Equal("1.0.0", Data<PublishRecord>(await APIHelper.GetSWPublishRecord("1001", "1")).Version);
            // A non-numeric version id still produces a reply, but one with success false instead
            // of a record.
            Assert.False((await APIHelper.GetSWPublishRecord("1001", "a1")).success);
            Assert.Equal("sales@merchant.example", Data<MeichantInfoRes>(await APIHelper.GetMerchantInfoAsync("1001")).mailbox);

            // The two selections differ only in stroke: the check returns an empty array for 300
            // and exactly one entry for 350.
            ValueSelectReq[] Values(string stroke) => new[] { new ValueSelectReq { attributeName = "bore", value = "16" }, new ValueSelectReq { attributeName = "stroke", value = stroke } };
            Assert.Empty(Data<string[]>(await APIHelper.ConstraintCheckAsync(new ConstraintCheckReq { productCodeId = "pc1", valueSelect = Values("300") })));
            Assert.Single(Data<string[]>(await APIHelper.ConstraintCheckAsync(new ConstraintCheckReq { productCodeId = "pc1", valueSelect = Values("350") })));

            // This endpoint returns the raw JSON string rather than a ResDatas, so the reply is
            // parsed here. Each call adds one, so two calls in a row differ by exactly one,
            // whatever earlier runs left behind.
            async Task<int> Install() => Convert.ToInt32(JsonConvert.DeserializeObject<ResDatas>(await APIHelper.NumberOfVersionInstallationsAsync("v2", "1001")).data);
            int first = await Install();
            Assert.Equal(first + 1, await Install());
        }

        [Fact]
        public async Task LogUpload_Arrives_AlsoFromWriteLogWithAnError()
        {
            Assert.True(JsonConvert.DeserializeObject<ResDatas>(await APIHelper.SaveLogAsync("u1001", 1, "v2", 2, "direct upload", "stack")).success);
            // The server keeps every uploaded log as a record with an errorMsg field; the direct
            // upload must appear there.
            Assert.Contains(fx.Server.Logs, l => (string)l["errorMsg"] == "direct upload");

            string mark = Guid.NewGuid().ToString("N");
            LogHelper.WriteLog("Tests", mark, new Exception("boom"), LogType.Error);
            // WriteLog uploads in the background, so the test polls up to 100 times at 100 ms each
            // (about ten seconds) until the unique mark reaches the server's log list.
            for (int i = 0; i < 100 && !fx.Server.Logs.Any(l => ((string)l["errorMsg"]).Contains(mark)); i++) await Task.Delay(100);
            Assert.Contains(fx.Server.Logs, l => ((string)l["errorMsg"]).Contains(mark) && ((string)l["stackMsg"]).Contains("boom"));
        }

        [Fact]
        public async Task ServiceDown_CallsLogAndGiveNullOrEmpty()
        {
            string logFile = Path.Combine(new ProgramPathHelper().GetProgramPath(), "Logs", DateTime.Today.ToString("yyyyMMdd") + ".log");
            // Records how long today's log already is, so that only the text this test adds is
            // searched later; a missing file counts as length 0.
            long logStart = File.Exists(logFile) ? new FileInfo(logFile).Length : 0;
            // FreePort hands back a port that was just released and that nothing listens on, so
            // every call below fails to connect.
            fx.PointAt("http://127.0.0.1:" + ServiceFixture.FreePort());
            try
            {
                var calls = new Func<Task<ResDatas>>[]
                {
                    () => APIHelper.GetTokenAsync("a", "c"), () => APIHelper.LogOutAsync(), () => APIHelper.GetSWPlugBase("1001"),
                    () => APIHelper.GetSWPublishRecord("1001", "a1"), () => APIHelper.GetCollectsAsync("1001"), () => APIHelper.CollectAsync(CollectStatus.Collect, "p1"),
                    () => APIHelper.ModelCollectListAsync("1001"), () => APIHelper.ModelCollectDeleteAsync("1"), () => APIHelper.ModelCollectAsync("p1", "SCA", "SCA16-50N", "pp1"),
                    () => APIHelper.GlobalSearchAsync("SCA", "1001"), () => APIHelper.GetProductSelectionAsync("p1"), () => APIHelper.GetProductInfoAsync("p1"),
                    () => APIHelper.GetCategorysAsync("1001"), () => APIHelper.QueryByCategoryIdAsync("1001", "", "c1", 1, 20), () => APIHelper.GoShoppingAsync(new GoShoppingReq()),
                    () => APIHelper.GetBuilderParamAsync(new PackageBuilderParamReq()), () => APIHelper.ConstraintCheckAsync(new ConstraintCheckReq()),
                    () => APIHelper.QueryUpdatePackageListAsync(), () => APIHelper.GetMerchantInfoAsync("1001"),
                };
                // Each call that returns a ResDatas gives null when the connection fails.
                foreach (var call in calls) Assert.Null(await call());
                // Calls that return the raw reply text give the empty string instead.
                Assert.Equal(string.Empty, await APIHelper.CountSelectedRecordAsync("1001", "m", "p1", "p", "v", "v2", "SCA"));
                Assert.Equal(string.Empty, await APIHelper.NumberOfVersionInstallationsAsync("v2", "1001"));
                Assert.Equal(string.Empty, await APIHelper.SaveLogAsync("u", 1, "v2", 2, "e", "s"));
                string path = TempFile("m.sldprt");
                // Port 1 on loopback refuses the download, so no file may appear at the path.
                await APIHelper.DownLoadModelAsync("http://127.0.0.1:1/files/seed/SCA.sldprt", path);
                Assert.False(File.Exists(path));
                byte[] logBytes = File.ReadAllBytes(logFile);
                // The saved offset counts bytes, so decoding starts from that byte; reading the
                // file as text and cutting by characters would go wrong on multi-byte characters.
                string log = System.Text.Encoding.UTF8.GetString(logBytes, (int)logStart, logBytes.Length - (int)logStart);
                // Two prefixes written by the failing calls are matched exactly as they stand.
                Assert.Contains("获取目录树：", log);
                Assert.Contains("下载模型失败：", log);
            }
            finally
            {
                // Restored in finally, so a failed assertion cannot leave App.config pointing at
                // the dead port for the other tests in the collection.
                fx.PointAt(fx.Base);
            }
        }
    }
}
