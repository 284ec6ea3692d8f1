/*
 * Drives the add-in end to end through its WinForms windows with the Ui helper, against the
 * selection service from the shared fixture. It covers start-up, search, catalogue navigation,
 * product choice, favourites, the buy link, model build, sign-in and sign-out, settings, update
 * download and registry install. Each test starts the add-in itself through Ui.Start, and Dispose
 * closes the windows afterwards. Asynchronous work is followed either through the Task properties
 * the panels expose, such as Loading and Counting, or by pumping messages until a condition holds.
 */
using Microsoft.Win32;
using SolidWorks.Interop.sldworks;
using sw_fa_prod_selector_online.BLL.Builder;
using sw_fa_prod_selector_online.Common.Extend;
using sw_fa_prod_selector_online.Model.Business;
using sw_fa_prod_selector_online.Model.Enumable;
using sw_fa_prod_selector_online.UI;
using sw_fa_prod_selector_online.UI.Forms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;
using Tests.Service;
using Xunit;

namespace Tests.UI
{
    /// <summary>The add-in's jobs, each driven through its windows after the start the CAD program makes.</summary>
    [Collection("Service")]
    public class AddinJobTests : IDisposable
    {
        private readonly ServiceFixture fx;
        private readonly string dir = new ProgramPathHelper().GetProgramPath();

        public AddinJobTests(ServiceFixture fx)
        {
            this.fx = fx;
        }

        /// <summary>
        /// Runs after each test, so windows opened by one test do not remain when the next test
        /// starts the add-in again.
        /// </summary>
        public void Dispose() => Ui.CloseAll();

        /// <summary>The login page's form post answers the sign-in reply; Login2 trades it for a token.</summary>
        private void SignIn()
        {
            var form = new FormUrlEncodedContent(new Dictionary<string, string> { { "account", "demo" }, { "password", "demo123" } });
            // Task.Run moves the async post onto the thread pool, so its continuations do not need
            // the calling thread, which is blocked on Result.
            var reply = Task.Run(async () => await (await new HttpClient().PostAsync(fx.Base + "/login/with-password", form)).Content.ReadAsStringAsync()).Result;
            // Ui.Wait takes the task that LoginAction returns, so the sign-in has finished before
            // the test moves on.
            Ui.Wait(new Login2().LoginAction(reply));
        }

        /// <summary>Opens product p1 and chooses bore 40, mounting L and stroke 550: one code pattern is left.</summary>
        private static BottomPanelOfMainForm ChooseSCA40()
        {
            MainForm.mainForm.GetBottomPanelOfMainForm(BottomPanelOfMainFormType.Result, "p1");
            var page = Ui.Panel<BottomPanelOfMainForm>();
            Ui.Wait(page.Loading);
            Ui.Find<ComboBox>(page, "attr_bore").SelectedItem = "40";
            Ui.Find<ComboBox>(page, "attr_mount").SelectedItem = "L";
            page.Choose("stroke", "550");
            // Choosing the last attribute leads to the selection count; waiting on Counting lets
            // that request finish before the caller uses the page.
            Ui.Wait(page.Counting);
            return page;
        }

        /// <summary>
        /// Today's file name uses the same yyyyMMdd pattern under Logs that StateFileTests checks
        /// LogHelper writes to.
        /// </summary>
        private string TodaysLog() => File.ReadAllText(Path.Combine(dir, "Logs", DateTime.Today.ToString("yyyyMMdd") + ".log"));

        [Fact]
        public void Start_FillsTheCacheChecksForUpdatesAndOpensTheHomePanel()
        {
            var tmp = Path.Combine(dir, ModelFloderType.临时模型文件夹.ToString());
            // The temporary folder is created first, so its absence after start shows that
            // start-up ran the folder cleanup.
            Directory.CreateDirectory(tmp);
            var addin = Ui.Start();

            Assert.False(string.IsNullOrEmpty(Cache.UserId));
            Assert.True(File.Exists(Path.Combine(dir, "ini.xml")));
            // The merchant id and the plug base description come from the service during start-up.
            Assert.Equal("1001", Cache.MerchantId);
            Assert.Equal("Product selector add-in", Cache.PlugBase.About);
            Assert.True(addin.mainForm.Visible);
            Assert.NotNull(Ui.Find<TextBox>(Ui.Panel<BottomPanelOfMainForm>(), "searchBox"));
            // The update check is seen through the message box texts that Ui collects; the offered
            // version appears in one of them.
            Assert.Contains(Ui.Boxes.Texts, t => t.StartsWith("检查更新:") && t.Contains("v1.0.1"));
            Assert.False(Directory.Exists(tmp));
            Assert.True(addin.DisconnectFromSW());
            // Disconnecting returns true and clears the add-in's main form reference.
            Assert.True(addin.mainForm == null);
        }

        [Fact]
        public void Search_AnOrderCodeHitOpensItsProductWithTheCodeChosen()
        {
            Ui.Start();
            var home = Ui.Panel<BottomPanelOfMainForm>();
            home.searchBox.Text = "SCA16-100N";
            Ui.Click(Ui.Find<Button>(home, "searchBtn"));
            // Waits for both conditions: the search task has finished and result tiles have been
            // added.
            Ui.Pump(() => home.Loading.IsCompleted && home.resultFlow.Controls.Count > 0);
            Assert.Equal("SCA16-100N", MainForm.mainForm.searchTxt);

            Ui.Click(Ui.Find<PictureBox>(home.resultFlow, "p1"));
            var page = Ui.Panel<BottomPanelOfMainForm>();
            Ui.Wait(page.Loading);
            Assert.Equal("SCA16-100N", page.fullModel);
            // The product page opens with the searched code as its full model and bore 16 already
            // chosen, matching the 16 in the code.
            Assert.Equal("16", page.choices["bore"]);
        }

        [Fact]
        public void Catalogue_ShowsTreeTilesAndPlaceholderAndComesBackToTheSamePlace()
        {
            Ui.Start();
            Ui.Click(Ui.Find<Button>(Ui.Panel<BottomPanelOfMainForm>(), "catalogueBtn"));
            var catalogue = Ui.Find<BottomOfMainForm2>(MainForm.mainForm);
            var tree = Ui.Find<TreeView>(catalogue);
            var right = Ui.Find<Panel>(catalogue, "rightPanel");
            Assert.Equal("Pneumatics", tree.Nodes[0].Text);
            Ui.Settle(() => Ui.All(right).Any(c => c.Name == "c13Txt"));
            // The tiles shown at this point are kept, so the next step can check that they are
            // disposed and not merely hidden.
            var shown = right.Controls.Cast<Control>().ToList();

            tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Fittings");
            // An empty category shows this placeholder text, matched as it stands.
            Ui.Settle(() => Ui.All(right).Any(c => c.Text == "该目录下暂无产品，待补充~"));
            Assert.All(shown, c => Assert.True(c.IsDisposed));

            // As a user clicks: the branch first (its answer lists p5), then the category inside it.
            tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Cylinders");
            Ui.Settle(() => Ui.All(right).Any(c => c.Name == "p5"));
            tree.SelectedNode = tree.SelectedNode.Nodes.Cast<TreeNode>().Single(n => n.Text == "Compact cylinders");
            Ui.Settle(() => Ui.All(right).Any(c => c.Name == "p1"));
            Ui.Click(Ui.Find<PictureBox>(right, "p1"));
            var page = Ui.Panel<BottomPanelOfMainForm>();
            Ui.Wait(page.Loading);
            Assert.Equal("Compact cylinder SCA", Ui.Find<Label>(page, "nameLbl").Text);

            Ui.Click(Ui.Find<Button>(page, "backBtn"));
            catalogue = Ui.Find<BottomOfMainForm2>(MainForm.mainForm);
            // The rebuilt tree expands the branches to the category, and each expansion queries its node too, so
            // which answer fills the panel last is not fixed; the place is the selected node and the trail's end.
            Ui.Settle(() => Ui.Find<TreeView>(catalogue).SelectedNode?.Text == "Compact cylinders");
            // The navigation trail's last entry, the one with the highest Sort, is the category's
            // id.
            Assert.Equal("c111", GlobalNavigationBar.NavigationBars.OrderByDescending(x => x.Sort).First().Id);

            // From that category to a later branch (found past the first branch's children) and its product: back
            // comes to the branch.
            tree = Ui.Find<TreeView>(catalogue);
            var valves = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Valves");
            // Assert.Same shows that GetNode returns the tree's own node for the id, searching
            // beyond the first branch's children.
            Assert.Same(valves, catalogue.GetNode("c12", tree.Nodes));
            tree.SelectedNode = valves;
            // Looked up again because the catalogue after going back is a new instance, and the
            // earlier panel belonged to the previous one.
            right = Ui.Find<Panel>(catalogue, "rightPanel");
            Ui.Settle(() => Ui.All(right).Any(c => c.Name == "p4Txt"));
            // A product's text tile opens the product just as its picture does.
            Ui.Click(Ui.Find<TextBox>(right, "p4Txt"));
            page = Ui.Panel<BottomPanelOfMainForm>();
            Ui.Wait(page.Loading);
            Ui.Click(Ui.Find<Button>(page, "backBtn"));
            catalogue = Ui.Find<BottomOfMainForm2>(MainForm.mainForm);
            Ui.Settle(() => Ui.Find<TreeView>(catalogue).SelectedNode?.Text == "Valves");
        }

        [Fact]
        public void ProductPage_EachChoiceNarrowsToOneOrderCodeWhichIsCounted()
        {
            Ui.Start();
            MainForm.mainForm.GetBottomPanelOfMainForm(BottomPanelOfMainFormType.Result, "p1");
            var page = Ui.Panel<BottomPanelOfMainForm>();
            Ui.Wait(page.Loading);
            // Three code patterns match before any choice; Skip(1) passes over the first item of
            // the bore list.
            Assert.Equal(3, page.patterns.Count);
            Assert.Equal(new[] { "16", "20", "25", "32", "40", "50" }, Ui.Find<ComboBox>(page, "attr_bore").Items.Cast<string>().Skip(1));

            Ui.Find<ComboBox>(page, "attr_bore").SelectedItem = "40";
            // Choosing bore 40 leaves two patterns, and the mount list is rebuilt from them;
            // OrderBy makes the check independent of the list order.
            Assert.Equal(2, page.patterns.Count);
            Assert.Equal(new[] { "F", "L", "N" }, Ui.Find<ComboBox>(page, "attr_mount").Items.Cast<string>().Skip(1).OrderBy(x => x));
            Ui.Find<ComboBox>(page, "attr_mount").SelectedItem = "L";
            page.Choose("stroke", "550");
            // Bore, stroke and mount complete the pattern: SCA, 40, '-', 550 and L join to
            // SCA40-550L.
            Assert.Equal("SCA40-550L", page.fullModel);
            Ui.Wait(page.Counting);
            // Counting the selection sends a record with the full model and the product id, which
            // the server keeps.
            Assert.Contains(fx.Server.SelectedRecords, r => (string)r["fullModel"] == "SCA40-550L" && (string)r["productId"] == "p1");
        }

        [Fact]
        public void Favourites_CollectedWhenSignedInListedAndDeletedInTheUserCentre()
        {
            Ui.Start();
            SignIn();
            var page = ChooseSCA40();
            Ui.Click(Ui.Find<Button>(page, "collectModelBtn"));
            // Collecting the model reports the order code on the message label; collecting the
            // product changes its button text to the cancel label.
            Ui.Pump(() => page.msgLbl.Text == "已收藏型号：SCA40-550L");
            Ui.Click(Ui.Find<Button>(page, "collectProductBtn"));
            Ui.Pump(() => Ui.Find<Button>(page, "collectProductBtn").Text == "取消收藏");

            MainForm.mainForm.Show(FormType.UserCenterForm);
            var centre = Ui.Panel<UserCenterForm>();
            Ui.Wait(centre.Loading);
            // The user centre lists the collected product by name and the model entry starting
            // with its order code.
            Assert.Equal("Compact cylinder SCA", centre.productFlow.Controls[0].Controls.OfType<LinkLabel>().Single().Text);
            Assert.StartsWith("SCA40-550L", centre.modelFlow.Controls[0].Controls.OfType<LinkLabel>().Single().Text);

            Ui.Click(centre.productFlow.Controls[0].Controls.OfType<Button>().Single());
            // Each delete button empties the matching cached list once its request returns.
            Ui.Pump(() => Cache.productCollectRes.Count == 0);
            Ui.Click(centre.modelFlow.Controls[0].Controls.OfType<Button>().Single());
            Ui.Pump(() => Cache.ModelCollectListRes.Count == 0);
        }

        [Fact]
        public void BuyLink_IsAskedForTheOrderCodeAndOpened()
        {
            Ui.Start();
            var page = ChooseSCA40();
            Ui.Click(Ui.Find<Button>(page, "buyBtn"));
            // The opened link is checked through today's log line, which carries the shop URL with
            // the order code.
            Ui.Pump(() => TodaysLog().Contains("打开链接：" + fx.Base + "/shop/p1?model=SCA40-550L"));
        }

        [Fact]
        public void Model_IsDownloadedBuiltCachedAndOpenedInTheCadProgram()
        {
            var swApp = new SldWorks();
            // A SldWorks instance is handed to start-up, so the built model can be opened in it.
            Ui.Start(swApp);
            // Clearing the cache rows makes the build go through download and build rather than
            // reuse a cached path.
            new BuModelCacheBLL().DelteAll();
            var page = ChooseSCA40();
            var build = page.BuildModelAsync();
            Ui.Wait(build);

            // The page's message label text is used as the failure message, so a failed build
            // shows its reason.
            Assert.True(File.Exists(build.Result), page.msgLbl.Text);
            Assert.Contains("550", File.ReadAllText(build.Result));
            // The built path is cached under the order code, so a later request for SCA40-550L can
            // find it.
            Assert.Equal(build.Result, new BuModelCacheBLL().Get("SCA40-550L").ModelPath);
            Assert.NotNull(swApp.ActiveDoc);
            Assert.Equal("已打开模型：SCA40-550L", page.msgLbl.Text);
        }

        [Fact]
        public void SignIn_GivesATokenAndShowsTheCustomerCode()
        {
            Ui.Start();
            SignIn();
            Assert.True(Cache.Login);
            // The token held in Cache must be one that the server issued and still holds.
            Assert.True(fx.Server.Tokens.ContainsKey(Cache.Token));
            Assert.Equal("C1001-0001", MainForm.mainForm.guestLbl.Text);
        }

        [Fact]
        public void SignOut_EndsTheTokenAndAnExpiredTokenSaysSo()
        {
            Ui.Start();
            SignIn();
            var token = Cache.Token;
            MainForm.mainForm.LogOut(LogOutType.LogOut);
            Ui.Pump(() => !Cache.Login && Cache.Token == string.Empty);
            // Signing out ends the token on the server as well as clearing Cache.
            Assert.False(fx.Server.Tokens.ContainsKey(token));
            Assert.Equal("登录", MainForm.mainForm.guestLbl.Text);

            MainForm.mainForm.LogOut(LogOutType.TokenLostEfficacy);
            // An expired token is reported through a message box with this text.
            Assert.Contains(":Token失效了！", Ui.Boxes.Texts);
        }

        [Fact]
        public void Settings_KeepTheCacheDaysClearTheModelCacheAndShowAbout()
        {
            Ui.Start();
            MainForm.mainForm.Show(FormType.SetUpForm);
            var setUp = Ui.Panel<SetUpForm>();
            setUp.dayBox.Value = 7;
            Ui.Click(Ui.Find<Button>(setUp, "saveBtn"));
            // Saving writes the day count to the same preview cache file and key that start-up
            // cleanup reads.
            Assert.Equal("7", XmlHelepr.ReadPreViewCache("preViewCache.xml", "preViewCache"));

            var cached = Path.Combine(dir, ModelFloderType.模型缓存文件夹.ToString(), "k1", "m1.SLDPRT");
            Directory.CreateDirectory(Path.GetDirectoryName(cached));
            File.WriteAllText(cached, "{}");
            new BuModelCacheBLL().Create("m1", "o1", cached, "k1");
            // Clearing removes both the cached file and its row.
            Ui.Click(Ui.Find<Button>(setUp, "clearBtn"));
            Assert.False(File.Exists(cached));
            Assert.Null(new BuModelCacheBLL().Get("m1"));

            Assert.Contains("Product selector add-in", Ui.Find<Label>(setUp, "aboutLbl").Text);
            // The version label is built from Cache.Version, which the mark file read fills.
            Assert.Equal("版本：v" + Cache.Version, Ui.Find<Label>(setUp, "versionLbl").Text);
        }

        [Fact]
        public void UpdateCheck_DownloadsTheOfferedPackageWhenAccepted()
        {
            // The server is given these bytes to serve at the package path, and the downloaded
            // file is compared with the same bytes.
            fx.Server.Files["packages/sw-fa-prod-selector-online-1.0.1.zip"] = new byte[] { 80, 75, 5, 6 };
            var package = Path.Combine(dir, "Update", "sw-fa-prod-selector-online-1.0.1.zip");
            // Removing the package first means its presence afterwards can only come from this
            // run's download.
            File.Delete(package);
            // The update prompt is answered Yes, so the offered package is downloaded during
            // start-up.
            Ui.Start(answer: DialogResult.Yes);
            Assert.Equal(new byte[] { 80, 75, 5, 6 }, File.ReadAllBytes(package));
            Assert.Contains(Ui.Boxes.Texts, t => t.Contains("更新包已下载"));
        }

        /// <summary>
        /// Mono keeps the registry keys a process has opened; another process's change is seen from a new domain.
        /// </summary>
        private bool KeyExistsSeenAfresh(string key)
        {
            // The new domain loads from the program folder, so it can resolve the test assembly to
            // run ProbeKey.
            var domain = AppDomain.CreateDomain("registry", null, new AppDomainSetup { ApplicationBase = dir });
            try
            {
                domain.SetData("key", key);
                domain.DoCallBack(ProbeKey);
                return (bool)domain.GetData("exists");
            }
            finally
            {
                // Unloaded in finally, so a failed probe does not leave the domain and its
                // registry handles open.
                AppDomain.Unload(domain);
            }
        }

        private static void ProbeKey()
        {
            // Runs inside the other domain, so the key path and the result pass only through
            // domain data, never through captured fields.
            using (var found = Registry.LocalMachine.OpenSubKey((string)AppDomain.CurrentDomain.GetData("key")))
                AppDomain.CurrentDomain.SetData("exists", found != null);
        }

        [Fact]
        public void Install_RegistersTheAddinThroughRegAsmAndUninstallRemovesIt()
        {
            // Under Mono the Windows folder is "" (the current folder): RegAsm is looked for below it.
            var windows = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(windows, "Microsoft.NET", "Framework64", "v4.0.30319"));
            File.Copy(Path.Combine(dir, "RegAsm.exe"), Path.Combine(windows, "Microsoft.NET", "Framework64", "v4.0.30319", "RegAsm.exe"));
            // Makes sure the AddIns parent key exists before the install looks through it.
            Registry.LocalMachine.CreateSubKey(@"SOFTWARE\SolidWorks\AddIns").Dispose();
            // Another add-in registered without a Title value is passed over.
            var other = @"SOFTWARE\SolidWorks\AddIns\" + Guid.NewGuid().ToString("B");
            Registry.LocalMachine.CreateSubKey(other).Dispose();
            XmlHelepr.CreateMark("mark.xml", Guid.NewGuid().ToString(), "sw-fa-prod-selector-online/", "1.0.0");
            // Reading the mark sets Cache.Title, which the install writes as the add-in's Title
            // value.
            XmlHelepr.ReadMark("mark.xml");
            var key = @"SOFTWARE\SolidWorks\AddIns\" + typeof(SwAddin).GUID.ToString("B");
            var cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = windows;
            try
            {
                var installed = InstallHelper.CheckInstall(true, dir);
                Assert.True(installed.success, installed.info);
                using (var addIn = Registry.LocalMachine.OpenSubKey(key))
                    Assert.Equal("sw-fa-prod-selector-online/", addIn.GetValue("Title"));
                // Install also adds a startup entry under the current user for the same GUID.
                Assert.NotNull(Registry.CurrentUser.OpenSubKey(@"SOFTWARE\SolidWorks\AddInsStartup\" + typeof(SwAddin).GUID.ToString("B")));

                var removed = InstallHelper.CheckInstall(false, dir);
                Assert.True(removed.success, removed.info);
                // Checked from a fresh domain, since this process could still see the key it
                // opened earlier.
                Assert.False(KeyExistsSeenAfresh(key));
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
                // The extra add-in key is removed even when an assertion fails; false means no
                // error if it is already gone.
                Registry.LocalMachine.DeleteSubKey(other, false);
            }
        }
    }
}
