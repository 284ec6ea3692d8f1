using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using sw_fa_prod_selector_online.Common.Extend;
using sw_fa_prod_selector_online.Model;
using sw_fa_prod_selector_online.Model.APIReq;
using sw_fa_prod_selector_online.Model.APIRes;
using sw_fa_prod_selector_online.Model.Enumable;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace Tests.Service
{
    /// <summary>Every APIHelper call, as the add-in makes it, against the selection service stand-in.</summary>
    [Collection("Service")]
    public class APIHelperTests : IDisposable
    {
        private readonly ServiceFixture fx;

        public APIHelperTests(ServiceFixture fx)
        {
            this.fx = fx;
            Cache.Token = string.Empty;
        }

        public void Dispose() => Cache.Token = string.Empty;

        private static T Data<T>(ResDatas res) => JsonConvert.DeserializeObject<T>(res.data.ToString());

        /// <summary>The login page's form post, then the token call Login2.LoginAction makes with its reply.</summary>
        private async Task<LoginCASRes> SignInAsync()
        {
            string reply = await new HttpClientHelper().PostJsonFormDataAsync(fx.Base + "/login/with-password",
                new Dictionary<string, string> { { "account", "demo" }, { "password", "demo123" } });
            var cas = JsonConvert.DeserializeObject<LoginCASRes>(reply);
            Cache.Token = (await APIHelper.GetTokenAsync(cas.data.appId, cas.data.authCode)).data.ToString();
            return cas;
        }

        private static string TempFile(string name) => Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), name);

        [Fact]
        public async Task SignIn_TradesTheAuthCodeOnceForAToken()
        {
            Assert.Contains("with-password", new WebClient().DownloadString(fx.Base + "/login"));
            var cas = await SignInAsync();

            Assert.Equal("C1001-0001", cas.data.submitCustomerCode);
            Assert.True(fx.Server.Tokens.ContainsKey(Cache.Token));
            var again = await APIHelper.GetTokenAsync(cas.data.appId, cas.data.authCode);
            Assert.False(again.success);
        }

        [Fact]
        public async Task Favourites_AddedAreListedThenRemoved()
        {
            await SignInAsync();

            Assert.True((await APIHelper.CollectAsync(CollectStatus.Collect, "p1")).success);
            Assert.Equal("p1", Data<GetProductCollectRes>(await APIHelper.GetCollectsAsync("1001")).data.Single().productId);
            await APIHelper.CollectAsync(CollectStatus.CancelCollect, "p1");
            Assert.Empty(Data<GetProductCollectRes>(await APIHelper.GetCollectsAsync("1001")).data);

            string id = (await APIHelper.ModelCollectAsync("p1", "SCA", "SCA16-50N", "pp1")).data.ToString();
            Assert.Equal("SCA16-50N", Data<GetModelCollectListRes>(await APIHelper.ModelCollectListAsync("1001")).sourceList.Single(m => m.id == id).fullModel);
            Assert.True((await APIHelper.ModelCollectDeleteAsync(id)).success);
            Assert.Empty(Data<GetModelCollectListRes>(await APIHelper.ModelCollectListAsync("1001")).sourceList);
        }

        [Fact]
        public async Task LogOut_EndsTheToken()
        {
            await SignInAsync();
            string token = Cache.Token;

            Assert.True((await APIHelper.LogOutAsync()).success);

            Assert.False(fx.Server.Tokens.ContainsKey(token));
            Assert.Equal(1009, (await APIHelper.GetCollectsAsync("1001")).code);
        }

        [Fact]
        public async Task TokenCall_WithoutToken_Answers1009()
        {
            var res = await APIHelper.ModelCollectListAsync("1001");

            Assert.Equal(1009, res.code);
            Assert.False(res.success);
        }

        [Fact]
        public async Task Catalogue_TreeAndCategoryQuery()
        {
            var tree = Data<CategoryInfoRes>(await APIHelper.GetCategorysAsync("1001"));
            Assert.Equal("Demo Automation Parts Co.", tree.merchant.name);
            Assert.Equal(6, tree.category.Length);
            Assert.Equal(5, tree.product.Length);

            var cylinders = Data<QueryByCategoryIdRes>(await APIHelper.QueryByCategoryIdAsync("1001", "", "c11", 1, 1000));
            Assert.Equal(new[] { "c111", "c112" }, cylinders.category.Select(c => c.id));
            Assert.Equal(1, cylinders.category.Single(c => c.id == "c111").is3d);
            Assert.Equal("p5", cylinders.productList.Single().id);
            var fittings = Data<QueryByCategoryIdRes>(await APIHelper.QueryByCategoryIdAsync("1001", "", "c13", 1, 1000));
            Assert.Empty(fittings.category);
            Assert.Empty(fittings.productList);
        }

        [Fact]
        public async Task GlobalSearch_MatchesNamesAndOrderCodes()
        {
            var byName = Data<GlobalSearchProductRes>(await APIHelper.GlobalSearchAsync("cylinder", "1001"));
            Assert.Equal(new[] { "p1", "p2", "p3", "p5" }, byName.resultVOS.Select(p => p.productId));
            Assert.All(byName.resultVOS, p => Assert.Null(p.hitCodeName));

            var byCode = Data<GlobalSearchProductRes>(await APIHelper.GlobalSearchAsync("SCAL40-100L", "1001")).resultVOS.Single();
            Assert.Equal("p1", byCode.productId);
            Assert.Equal("SCAL", byCode.hitCodeName);
            Assert.Equal("SCAL40-100L", byCode.hitSelectedRecord);
        }

        [Fact]
        public async Task ProductPage_InfoAndSelectionData()
        {
            var info = Data<ProductInfoRes>(await APIHelper.GetProductInfoAsync("p1"));
            Assert.Equal("Compact cylinder SCA", info.name);
            Assert.Equal(new[] { "Pneumatics", "Cylinders", "Compact cylinders" }, info.categoryVOS.Select(c => c.name));

            var selection = Data<ProductSelectionRes>(await APIHelper.GetProductSelectionAsync("p1"));
            Assert.Equal(new[] { "5", "2", "5", "6" }, selection.productCodeAttributeList.Select(a => a.type));
            Assert.Equal(new[] { "pp1", "pp2", "pp3" }, selection.codePatterLineVOList.Select(c => c.productCodePatternId));
            Assert.Equal("switch", selection.additionalList.Single().codeAdditionalAttributeList.Single().attributeMark);
            Assert.Equal(404, (await APIHelper.GetProductInfoAsync("p9")).code);
        }

        [Fact]
        public async Task BuyLinkAndCounters()
        {
            var link = await APIHelper.GoShoppingAsync(new GoShoppingReq { merchantId = "1001", productId = "p1", codeName = "SCA", pattern = "SCA16-50N" });
            Assert.Equal(fx.Base + "/shop/p1?model=SCA16-50N", link.data.ToString());

            var counted = JsonConvert.DeserializeObject<ResDatas>(await APIHelper.CountSelectedRecordAsync("1001", "SCA16-50N", "p1", "SCA{bore}-{stroke}{mount}", "16,50,N", "v2", "SCA"));
            Assert.Contains(fx.Server.SelectedRecords, r => (string)r["recordId"] == counted.data.ToString() && (string)r["fullModel"] == "SCA16-50N");

            async Task<int> Install() => Convert.ToInt32(JsonConvert.DeserializeObject<ResDatas>(await APIHelper.NumberOfVersionInstallationsAsync("v2", "1001")).data);
            int first = await Install();
            Assert.Equal(first + 1, await Install());
        }

        [Fact]
        public async Task ModelForTheCad_BuildParametersConstraintsAndDownload()
        {
            var req = new PackageBuilderParamReq
            {
                productId = "p1", productCodePatternId = "pp1", fullModel = "SCA16-50N", modelPattern = "SCA{bore}-{stroke}{mount}",
                buildParam = new BuilderParamReq { attr_info = new[] { new AttrInfoReq { name = "bore", value = "16" }, new AttrInfoReq { name = "stroke", value = "50" }, new AttrInfoReq { name = "mount", value = "N" } } },
            };
            var build = Data<PackageBuilderParamRes>(await APIHelper.GetBuilderParamAsync(req));
            Assert.Equal("rebuildPlug", build.type);
            Assert.Equal(new[] { "dim:16", "var:50", "config:N", "material:6061 Alloy" }, build.@params[0].step.Select(s => s.driveType + ":" + s.value));

            string path = TempFile(build.fileName);
            await APIHelper.DownLoadModelAsync(build.ossUrl, path);
            Assert.Equal(File.ReadAllBytes(Path.Combine(new ProgramPathHelper().GetProgramPath(), "selector-files", "seed", "SCA.sldprt")), File.ReadAllBytes(path));

            ValueSelectReq[] Values(string stroke) => new[] { new ValueSelectReq { attributeName = "bore", value = "16" }, new ValueSelectReq { attributeName = "stroke", value = stroke } };
            Assert.Empty(Data<string[]>(await APIHelper.ConstraintCheckAsync(new ConstraintCheckReq { productCodeId = "pc1", valueSelect = Values("300") })));
            Assert.Single(Data<string[]>(await APIHelper.ConstraintCheckAsync(new ConstraintCheckReq { productCodeId = "pc1", valueSelect = Values("350") })));
        }

        [Fact]
        public async Task PluginBaseMerchantAndUpdatePackages()
        {
            await SignInAsync();
            Assert.Equal("Demo Parts Selector", Data<SWPlugBaseRes>(await APIHelper.GetSWPlugBase("1001")).name);
            Assert.Equal("pb1", Data<SWPlugBaseRes>(await APIHelper.GetSWPublishRecord("1001", "a1")).id);
            Assert.Equal("sales@merchant.example", Data<MeichantInfoRes>(await APIHelper.GetMerchantInfoAsync("1001")).mailbox);

            Cache.MerchantId = "1001";
            Assert.Equal("1.0.1", Data<SwPlugUpdatePackageRes[]>(await APIHelper.QueryUpdatePackageListAsync()).Single().version);
        }

        [Fact]
        public async Task LogUpload_Arrives_AlsoFromWriteLogWithAnError()
        {
            Assert.True(JsonConvert.DeserializeObject<ResDatas>(await APIHelper.SaveLogAsync("u1001", 1, "v2", 2, "direct upload", "stack")).success);
            Assert.Contains(fx.Server.Logs, l => (string)l["errorMsg"] == "direct upload");

            string mark = Guid.NewGuid().ToString("N");
            LogHelper.WriteLog("Tests", mark, new Exception("boom"), LogType.Error);
            for (int i = 0; i < 100 && !fx.Server.Logs.Any(l => ((string)l["errorMsg"]).Contains(mark)); i++) await Task.Delay(100);
            Assert.Contains(fx.Server.Logs, l => ((string)l["errorMsg"]).Contains(mark) && ((string)l["stackMsg"]).Contains("boom"));
        }

        [Fact]
        public async Task FileStorage_UploadIsServedBack()
        {
            var bytes = new byte[] { 0, 1, 2, 13, 10, 255, 45, 45 };
            var form = new MultipartFormDataContent { { new StringContent("bk-1"), "businessKey" }, { new ByteArrayContent(bytes), "file", "out model.step" } };
            var reply = JObject.Parse(await (await new HttpClient().PostAsync(fx.Base + "/api/file/upload", form)).Content.ReadAsStringAsync());
            string url = (string)reply["data"]["fileUrl"][0];

            Assert.Equal("bk-1", (string)reply["data"]["businessId"]);
            Assert.Equal(bytes, new WebClient().DownloadData(url));
            string path = TempFile("copy.step");
            await APIHelper.DownLoadModelAsync(url, path);
            Assert.Equal(bytes, File.ReadAllBytes(path));
        }

        [Fact]
        public async Task ServiceDown_CallsLogAndGiveNullOrEmpty()
        {
            string logFile = Path.Combine(new ProgramPathHelper().GetProgramPath(), "Logs", DateTime.Today.ToString("yyyyMMdd") + ".log");
            long logStart = File.Exists(logFile) ? new FileInfo(logFile).Length : 0;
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
                foreach (var call in calls) Assert.Null(await call());
                Assert.Equal(string.Empty, await APIHelper.CountSelectedRecordAsync("1001", "m", "p1", "p", "v", "v2", "SCA"));
                Assert.Equal(string.Empty, await APIHelper.NumberOfVersionInstallationsAsync("v2", "1001"));
                Assert.Equal(string.Empty, await APIHelper.SaveLogAsync("u", 1, "v2", 2, "e", "s"));
                string path = TempFile("m.sldprt");
                await APIHelper.DownLoadModelAsync("http://127.0.0.1:1/files/seed/SCA.sldprt", path);
                Assert.False(File.Exists(path));
                byte[] logBytes = File.ReadAllBytes(logFile);
                string log = System.Text.Encoding.UTF8.GetString(logBytes, (int)logStart, logBytes.Length - (int)logStart);
                Assert.Contains("获取目录树：", log);
                Assert.Contains("下载模型失败：", log);
            }
            finally
            {
                fx.PointAt(fx.Base);
            }
        }

        [Fact]
        public async Task WrongSign_IsRefused()
        {
            var (requestId, sign) = APIHelper.GetSign();
            string url = APIHelper.GetDomain() + "selector/productDetails/productInfo";

            var refused = JsonConvert.DeserializeObject<ResDatas>(await APIHelper.httpClientHelper.PostJsonWithoutTokenAsync(url,
                JsonConvert.SerializeObject(new ProductDetailsReq { requestId = requestId, sign = CommonHelper.GetMD5(requestId + "OTHER_KEY"), productId = "p1" })));
            var accepted = JsonConvert.DeserializeObject<ResDatas>(await APIHelper.httpClientHelper.PostJsonWithoutTokenAsync(url,
                JsonConvert.SerializeObject(new ProductDetailsReq { requestId = requestId, sign = sign, productId = "p1" })));

            Assert.False(refused.success);
            Assert.Equal(401, refused.code);
            Assert.True(accepted.success);
        }
    }
}
