/*
 * Drives the add-in's windows through the Ui helpers to check its product page, search,
 * favourites, model cache, sign-in and logo rules against the service fixture. Each test calls
 * Ui.Start first, which clears the cached sign-in state and installs a Dialogs that answers
 * message boxes and records their texts in Ui.Boxes.Texts. Dispose then points the fixture back at
 * its base address and closes every open form. The Service collection makes xUnit run these tests
 * one after another with the shared fixture.
 */
using Newtonsoft.Json;
using SolidWorks.Interop.sldworks;
using sw_fa_prod_selector_online.BLL.Builder;
using sw_fa_prod_selector_online.Common.Extend;
using sw_fa_prod_selector_online.Model.Enumable;
using sw_fa_prod_selector_online.UI.Forms;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Tests.Service;
using Xunit;

namespace Tests.UI
{
    /// <summary>The rules and error paths the add-in's jobs rest on.</summary>
    [Collection("Service")]
    public class AddinRuleTests : IDisposable
    {
        /// <summary>
        /// The shared fixture; PointAt sets the service address the add-in calls.
        /// </summary>
        private readonly ServiceFixture fx;

        public AddinRuleTests(ServiceFixture fx)
        {
            this.fx = fx;
        }

        public void Dispose()
        {
            // Undoes the ServiceDown test's redirect so the next test reaches the fixture's base
            // address again.
            fx.PointAt(fx.Base);
            Ui.CloseAll();
        }

        /// <summary>
        /// A null codeName sends null search data, so the page opens with nothing preset; otherwise
        /// the page starts from codeName and fullPattern.
        /// </summary>
        private static BottomPanelOfMainForm OpenP1(string codeName = null, string fullPattern = null)
        {
            var searchData = codeName == null ? null : new sw_fa_prod_selector_online.Model.APIReq.SearchData { codeName = codeName, fullPattern = fullPattern };
            MainForm.mainForm.GetBottomPanelOfMainForm(BottomPanelOfMainFormType.Result, "p1", searchData);
            // Panel returns the last matching panel in bottomPanel, so this is the page just
            // added.
            var page = Ui.Panel<BottomPanelOfMainForm>();
            // Pumps the message loop until the page's load task completes, failing after 15
            // seconds.
            Ui.Wait(page.Loading);
            return page;
        }

        [Fact]
        public void ProductPage_RefusesWhatNoCodeAllowsAndFillsTheOnlyValueLeft()
        {
            Ui.Start();
            var page = OpenP1();
            page.Choose("bore", "50");
            page.Choose("stroke", "abc");
            // A non-numeric stroke is refused with a message, and the following 555 is refused as
            // matching no model, so stroke is left out of choices.
            Assert.Equal("Stroke：请输入数值", page.msgLbl.Text);
            page.Choose("stroke", "555");
            Assert.Contains("没有符合的型号", page.msgLbl.Text);
            Assert.False(page.choices.ContainsKey("stroke"));

            page.Choose("stroke", "100");
            Assert.Equal("SCAL50-100L", page.fullModel);
            page.Choose("tag", "HELLO");
            // Adding the tag narrows the patterns to one without changing the model that bore 50
            // and stroke 100 give.
            Assert.Single(page.patterns);
            Assert.Equal("SCAL50-100L", page.fullModel);

            // Clearing bore brings back all 3 patterns and empties the model.
            page.Choose("bore", "");
            Assert.Equal(3, page.patterns.Count);
            Assert.Equal(string.Empty, page.fullModel);
        }

        [Fact]
        public void SearchData_ThatFitsNoPatternLeavesTheProductUnchosen()
        {
            Ui.Start();
            // A pattern that fits fills the model, while SCA99-100N fits none and leaves choices
            // empty.
            Assert.Equal("SCA40-550L", OpenP1("SCA", "SCA40-550L").fullModel);
            var page = OpenP1("SCA", "SCA99-100N");
            Assert.Empty(page.choices);
            Assert.Equal(3, page.patterns.Count);
        }

        [Fact]
        public void Search_WithoutHitsSaysSoAndANameHitOpensWithoutChoices()
        {
            Ui.Start();
            var home = Ui.Panel<BottomPanelOfMainForm>();
            Ui.Wait(home.SearchAsync("no such part"));
            // With no hits, the result area holds a single control named emptyLbl.
            Assert.Equal("emptyLbl", home.resultFlow.Controls[0].Name);

            Ui.Wait(home.SearchAsync("Compact"));
            Assert.Equal(2, home.resultFlow.Controls.Count);
            Ui.Click(Ui.Find<PictureBox>(home.resultFlow, "p2"));
            var page = Ui.Panel<BottomPanelOfMainForm>();
            Ui.Wait(page.Loading);
            Assert.Empty(page.choices);

            // Going back must restore both the search text and its 2 results.
            Ui.Click(Ui.Find<Button>(page, "backBtn"));
            home = Ui.Panel<BottomPanelOfMainForm>();
            Ui.Wait(home.Loading);
            Assert.Equal("Compact", home.searchBox.Text);
            Assert.Equal(2, home.resultFlow.Controls.Count);
        }

        [Fact]
        public void Favourites_AnExpiredTokenSignsOutThenSignInIsAskedFor()
        {
            Ui.Start();
            var page = OpenP1();
            Cache.Login = true;
            Cache.Token = "expired";
            Ui.Click(Ui.Find<Button>(page, "collectProductBtn"));
            // Recorded box texts are title, colon, then message, so an untitled box starts with a
            // colon.
            Ui.Pump(() => !Cache.Login);
            Assert.Contains(":Token失效了！", Ui.Boxes.Texts);
            Assert.NotNull(Ui.Panel<BottomPanelOfMainForm>().searchBox);

            // Cache.Login is now false, so the favourites click asks for sign-in.
            page = OpenP1();
            Ui.Click(Ui.Find<Button>(page, "collectProductBtn"));
            Assert.NotNull(Application.OpenForms["Login2"]);
        }

        [Fact]
        public void Model_CachedFileIsReusedAndAMissingOneIsBuiltAgain()
        {
            var swApp = new SldWorks();
            Ui.Start(swApp);
            var page = OpenP1("SCA", "SCA16-100N");
            var first = page.BuildModelAsync();
            Ui.Wait(first);
            // An unchanged write time on the second call shows the cached file was reused rather
            // than rewritten.
            var written = File.GetLastWriteTimeUtc(first.Result);
            var again = page.BuildModelAsync();
            Ui.Wait(again);
            Assert.Equal(first.Result, again.Result);
            Assert.Equal(written, File.GetLastWriteTimeUtc(again.Result));

            File.Delete(first.Result);
            var rebuilt = page.BuildModelAsync();
            Ui.Wait(rebuilt);
            Assert.True(File.Exists(rebuilt.Result));
            // The rebuilt file's path is also what the model cache now holds for this model.
            Assert.Equal(rebuilt.Result, new BuModelCacheBLL().Get("SCA16-100N").ModelPath);
        }

        [Fact]
        public void ServiceDown_StartStillOpensAndTheCatalogueAsksForSignIn()
        {
            // Points the add-in at a local port from ServiceFixture.FreePort instead of the
            // fixture's address.
            fx.PointAt("http://127.0.0.1:" + ServiceFixture.FreePort());
            Ui.Start();
            Assert.DoesNotContain(Ui.Boxes.Texts, t => t.StartsWith("检查更新"));
            Ui.Click(Ui.Find<Button>(Ui.Panel<BottomPanelOfMainForm>(), "catalogueBtn"));
            Assert.NotNull(Application.OpenForms["Login2"]);
            // No category data is cached when the service cannot be reached.
            Assert.Null(Cache.CategoryInfoRes);
        }

        [Fact]
        public void SignIn_IgnoresAFailedReplyAndReportsARefusedCode()
        {
            Ui.Start();
            var login = new Login2();
            // A reply with success false leaves the sign-in window undisposed.
            Ui.Wait(login.LoginAction(JsonConvert.SerializeObject(new { success = false, code = 401 })));
            Assert.False(login.IsDisposed);
            // A successful reply whose code is refused keeps the user signed out and the guest
            // label unchanged.
            Ui.Wait(login.LoginAction(JsonConvert.SerializeObject(new { success = true, data = new { appId = "sw-selector-plugin", authCode = "used", submitCustomerCode = "X" } })));
            Assert.False(Cache.Login);
            Assert.Equal("登录", MainForm.mainForm.guestLbl.Text);
            Assert.Contains(":登录失败,请重试！", Ui.Boxes.Texts);
        }

        [Fact]
        public void Logo_ConfiguredBesideTheAddinLoadsWithOrWithoutALeadingSlash()
        {
            Ui.Start();
            string dir = Path.Combine(new ProgramPathHelper().GetProgramPath(), "img");
            Directory.CreateDirectory(dir);
            // An 8x8 PNG placed in the img folder beside the add-in stands as the configured logo.
            using (var png = new Bitmap(8, 8)) png.Save(Path.Combine(dir, "logo.png"), ImageFormat.Png);
            var logo = Ui.Find<PictureBox>(MainForm.mainForm, "logoPictureBox");
            foreach (var path in new[] { "img/logo.png", "/img/logo.png" })
            {
                // Clearing the image first shows that SetLogo loaded the logo again for each path
                // form.
                logo.Image = null;
                Cache.PlugBase.Logo = path;
                MainForm.mainForm.SetLogo();
                Assert.NotNull(logo.Image);
            }
        }

        [Fact]
        public void SignIn_WindowWhoseBrowserCannotStartStaysOpenAndTheAddinRunsOn()
        {
            Ui.Start();
            Ui.Click(Ui.Find<PictureBox>(MainForm.mainForm, "personPic"));
            // Gives the window a second of message pumping to try starting its browser.
            Ui.Quiet(1000);
            var login = Application.OpenForms["Login2"];
            Assert.NotNull(login);
            // Only the window's direct children are checked for a WebView2 control.
            Assert.Empty(login.Controls.OfType<Microsoft.Web.WebView2.WinForms.WebView2>());
        }
    }
}
