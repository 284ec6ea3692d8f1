/*
 * Hosts the web sign-in page in a WebView2 control and turns that page's own login responses into
 * a signed-in session. On load, the control is built in code and started with a user data folder
 * under the program path. Its cookies and recent autofill data are wiped, then it navigates to the
 * configured login URL while any earlier server session is logged out. Responses from the
 * password, WeChat and check-code endpoints are read as JSON and passed to LoginAction, which
 * trades the returned app id and auth code for a token, stores it in Cache and shows the customer
 * code on the main form.
 */
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using sw_fa_prod_selector_online.Common.Extend;
using sw_fa_prod_selector_online.Model;
using sw_fa_prod_selector_online.Model.APIRes;
using sw_fa_prod_selector_online.Model.Enumable;
using System;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace sw_fa_prod_selector_online.UI.Forms
{
    /// <summary>
    /// 扫码登录窗口
    /// </summary>
    public partial class Login2 : Form
    {
        public string LoginUrl = string.Empty;
        private readonly ProgramPathHelper _programPathHelper = new ProgramPathHelper();
        /// <summary>
        /// 扫码登录窗口
        /// </summary>
        public Login2()
        {
            InitializeComponent();
            // The address is read once per window and only used when LoadLoginAsync sets Source,
            // so an empty value throws at new Uri and ends in that method's catch.
            LoginUrl = CommonHelper.GetConfig(ConfigType.LoginUrl);
        }
        private async void Login2_Load(object sender, EventArgs e)
        {
            await LoadLoginAsync();
        }
        private async Task LoadLoginAsync()
        {
            if (this.InvokeRequired)
            {
                // Off the UI thread, the whole method runs again through Invoke on the form's
                // thread, and the Task the lambda returns is awaited so the caller still waits for
                // the full load.
                await (Task)this.Invoke(new Func<Task>(async () => { await LoadLoginAsync(); }));
            }
            else
            {
                try
                {
                    // The control is created here rather than in InitializeComponent, so the
                    // public webView21 field stays null until Load has run.
                    webView21 = new Microsoft.Web.WebView2.WinForms.WebView2();
                    this.Controls.Add(webView21);
                    webView21.Dock = DockStyle.Fill;
                    var programpath = _programPathHelper.GetProgramPath();
                    // The program path is passed as the user data folder, so the browser profile
                    // is kept there. The control is started with this environment before Source is
                    // set, because setting Source first would start it with a default environment.
                    var env = await CoreWebView2Environment.CreateAsync(null, programpath, null);
                    await webView21.EnsureCoreWebView2Async(env);
                    // CoreWebView2 exists by now, so ClearCache does its work, but it is not
                    // awaited and navigation starts while the clearing may still run.
                    ClearCache(webView21);
                    // The handler is attached before Source is set so that no response from the
                    // login page is missed.
                    webView21.CoreWebView2.WebResourceResponseReceived += CoreWebView2_WebResourceResponseReceivedAsync;
                    webView21.Source = new Uri(LoginUrl);
                    await APIHelper.LogOutAsync();
                }
                catch (Exception ex)
                {
                    // The control that failed to start is taken off the form, so the window stays open.
                    webView21?.Dispose();
                    LogHelper.WriteLog(this.GetType().Name, "打开登录失败：" + ex.Message, ex, LogType.Error);
                }
            }
        }

        private async void CoreWebView2_WebResourceResponseReceivedAsync(object sender, CoreWebView2WebResourceResponseReceivedEventArgs e)
        {
            try
            {
                var url = e.Request.Uri;
                // The URL is lowered before matching, so a request path such as
                // .../With-Password/... also matches; scripts, images and any other responses pass
                // through untouched.
                if (url.ToLower().Contains("with-password")
                    || url.ToLower().Contains("with-wechat")
                    || url.ToLower().Contains("check-code"))
                {
                    // A missing or non-200 response from a login endpoint is sent to the catch
                    // below, which logs it, closes this window and asks the user to retry.
                    if (e.Response == null) throw new Exception();
                    if (e.Response.StatusCode != 200) throw new Exception();

                    using (var stream = await e.Response.GetContentAsync())//异步读取HTTP响应内容
                    using (var reader = new System.IO.StreamReader(stream, Encoding.UTF8))//使用UTF-8编码读取JSON数据流
                    {
                        var jsonText = reader.ReadToEnd();
                        await LoginAction(jsonText);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(this.GetType().Name, "登录失败：" + ex.Message, null, LogType.Error);
                Close();
                MessageBox.Show("登录失败,请重试！");
            }
        }
        public async Task LoginAction(string jsonText)
        {
            if (!string.IsNullOrWhiteSpace(jsonText))
            {
                // Deserialization sits outside the try here, so malformed JSON is caught by the
                // response handler's catch, which also closes the window with the retry message.
                var infos = JsonConvert.DeserializeObject<LoginCASRes>(jsonText);
                try
                {
                    // Only a successful reply carrying both appId and authCode goes on to the
                    // token exchange; a reply with success false is ignored and the window stays
                    // open.
                    if (infos.success && !string.IsNullOrWhiteSpace(infos.data.appId) && !string.IsNullOrWhiteSpace(infos.data.authCode))
                    {
                        var tokenDate = await APIHelper.GetTokenAsync(infos.data.appId, infos.data.authCode);
                        if (tokenDate != null)
                        {
                            if (tokenDate.success)
                            {
                                // The string form of data becomes the token, and the customer code
                                // is written both to Cache and to the main form's guest label
                                // through its static instance.
                                Cache.Login = true;
                                Cache.Token = tokenDate.data.ToString();
                                Cache.CustomerCode = infos.data.submitCustomerCode;
                                MainForm.mainForm.guestLbl.Text = infos.data.submitCustomerCode;
                            }
                            else
                            {
                                LogHelper.WriteLog(this.GetType().Name, "登录失败1：tokenDate.success = false", null, LogType.Error);
                                Close();
                                MessageBox.Show("登录失败,请重试！");
                            }
                        }
                        else
                        {
                            LogHelper.WriteLog(this.GetType().Name, "登录失败2：tokenDate.success = null", null, LogType.Error);
                            Close();
                            MessageBox.Show("登录失败,请重试！");
                        }
                        // The window closes after any outcome of the token exchange.
                        Close();
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog(this.GetType().Name, "登录报错：" + ex.Message, ex, LogType.Error);
                    Close();
                    MessageBox.Show("登录失败,请重试！");
                }
            }
        }
        /// <summary>
        /// Cookies are deleted outright, but autofill and saved-password data are cleared only for
        /// the span from one day ago to now.
        /// </summary>
        private async void ClearCache(Microsoft.Web.WebView2.WinForms.WebView2 webView21)
        {
            if (webView21.CoreWebView2 != null)
            {
                // 清除Cookie
                webView21.CoreWebView2.CookieManager.DeleteAllCookies();
                // 清除其他缓存
                var profile = webView21.CoreWebView2.Profile;
                var endDate = DateTime.Now;
                var startDate = DateTime.Now.AddDays(-1);
                CoreWebView2BrowsingDataKinds dataKindsToClear = CoreWebView2BrowsingDataKinds.GeneralAutofill | CoreWebView2BrowsingDataKinds.PasswordAutosave;
                // 清除其他缓存 
                await profile.ClearBrowsingDataAsync(dataKindsToClear, startDate, endDate);
            }
        }
        private void Login2_FormClosed(object sender, FormClosedEventArgs e)
        {

        }
    }
}
