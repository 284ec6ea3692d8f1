/*
 * Hosts the product selector inside a SolidWorks session: a fixed header with logo, title, sign-in
 * and settings controls, and a body panel that shows one embedded child form at a time. The
 * constructor publishes this instance and the ISldWorks handle in static fields, shows the
 * model-type view and runs the update check. Header clicks and calls from child forms swap the
 * body through Show, setUpPic_Click and GetBottomPanelOfMainForm, each disposing the current view
 * before adding a new one. Sign-in state lives in Cache; LogOut and CheckToken clear it and then
 * return the body to the model-type view through Reset.
 */
using Newtonsoft.Json;
using sw_fa_prod_selector_online.Common.Extend;
using sw_fa_prod_selector_online.Model;
using sw_fa_prod_selector_online.Model.APIReq;
using sw_fa_prod_selector_online.Model.APIRes;
using sw_fa_prod_selector_online.Model.Enumable;
using sw_fa_prod_selector_online.UI.Extend;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace sw_fa_prod_selector_online.UI.Forms
{
    /// <summary>
    /// 主窗口
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Set by the constructor to the newest instance; Login2 reaches guestLbl through it after
        /// a sign-in.
        /// </summary>
        public static MainForm mainForm;
        /// <summary>
        /// The SolidWorks application handle given to the constructor, kept in a public static
        /// field so it can be reached without a form reference.
        /// </summary>
        public static SolidWorks.Interop.sldworks.ISldWorks sldWorks;
        private readonly ProgramPathHelper _programPathHelper = new ProgramPathHelper();
        public string searchTxt = string.Empty;
        /// <summary>
        /// 主窗口
        /// </summary>
        public MainForm(SolidWorks.Interop.sldworks.ISldWorks iSwApp)
        {
            InitializeComponent();
            // Both static fields are set before the try, so they hold this instance even when the
            // setup below throws.
            mainForm = this;
            sldWorks = iSwApp;
            try
            {//初始化工具栏，启用主窗口
                LogHelper.WriteLog("MainForm", $"启动在线插件:{DateTime.Now}");
                SetLogo();
                // Clear removes the designer's bottomBackPanel so the model-type view fills the
                // body alone.
                bottomPanel.Controls.Clear();
                // An embedded form needs TopLevel false before it is added to a panel's Controls,
                // or WinForms throws on the add.
                BottomPanelOfMainForm modelTypeForm = new BottomPanelOfMainForm(BottomPanelOfMainFormType.ModelType) { TopLevel = false };
                modelTypeForm.Dock = DockStyle.Fill;
                bottomPanel.Controls.Add(modelTypeForm);
                modelTypeForm.Show();
                //检查插件版本
                CheckUpdate.CheckUpdateMethod();
                //清除文件夹
                CheckUpdate.DeleteOldDic();
            }
            catch (Exception ex)
            {
                // A failure here is only logged; the form still opens with whatever body was added
                // before the error.
                LogHelper.WriteLog("MainForm", ex.Message, ex, LogType.Error);
            }
        }
        private void MainForm_Load(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// 设置logo
        /// </summary>
        public void SetLogo()
        {
            try
            {
                // The ?. makes a missing PlugBase act like an empty logo setting, so the built-in
                // resource is used.
                if (!string.IsNullOrWhiteSpace(Cache.PlugBase?.Logo))
                {
                    var programpath = _programPathHelper.GetProgramPath();
                    // The configured logo is relative to the program path, with or without a leading
                    // slash; it is joined to that path with the system separator, e.g. "img/logo.png"
                    // and "/img/logo.png" both become programpath + "/img/logo.png" on Mono.
                    string logoPath = System.IO.Path.Combine(programpath, Cache.PlugBase?.Logo.Replace('\\', '/').TrimStart('/').Replace('/', System.IO.Path.DirectorySeparatorChar));
                    // Load sets Image, which is drawn over the designer's background logo; a
                    // missing or unreadable file throws into the catch, which falls back to the
                    // built-in logo.
                    logoPictureBox.Load(logoPath);
                }
                else
                {
                    logoPictureBox.BackgroundImage = global::sw_fa_prod_selector_online.UI.Properties.Resources.logo;
                }
            }
            catch (Exception ex)
            {
                logoPictureBox.BackgroundImage = global::sw_fa_prod_selector_online.UI.Properties.Resources.logo;
                LogHelper.WriteLog(this.GetType().Name, "加载图片报错：" + ex.Message + "-Cache.swPlugBase.logo:" + Cache.PlugBase?.Logo, ex, LogType.Error);
            }
        }
        private void personPic_Click(object sender, EventArgs e)
        {
            // With Login set and a non-empty token, the user centre replaces the body; otherwise
            // the login window is opened or brought forward.
            if (Cache.Login && !string.IsNullOrWhiteSpace(Cache.Token))
                Show(FormType.UserCenterForm);
            else
                this.Invoke(new EventHandler((obj, ev) =>
                {
                    // Application.OpenForms is searched by the form's Name "Login2", so a click
                    // while it is open restores that window instead of creating a second one; a
                    // disposed entry is replaced.
                    var foundForm = Application.OpenForms["Login2"];
                    if (foundForm == null || foundForm.IsDisposed)
                    {
                        Login2 loginForm = new Login2();
                        loginForm.Show();
                        return;
                    }
                    foundForm.Activate();
                    foundForm.WindowState = FormWindowState.Normal;
                }));
        }
        /// <summary>
        /// Behaves exactly like personPic_Click, for clicks on the sign-in label.
        /// </summary>
        private void guestLbl_Click(object sender, EventArgs e)
        {
            if (Cache.Login && !string.IsNullOrWhiteSpace(Cache.Token))
                Show(FormType.UserCenterForm);
            else
                this.Invoke(new EventHandler((obj, ev) =>
                {
                    var foundForm = Application.OpenForms["Login2"];
                    if (foundForm == null || foundForm.IsDisposed)
                    {
                        Login2 loginForm = new Login2();
                        loginForm.Show();
                        return;
                    }
                    foundForm.Activate();
                    foundForm.WindowState = FormWindowState.Normal;
                }));
        }
        /// <summary>
        /// 展示
        /// </summary>
        public void Show(FormType formType)
        {
            // Each call builds a fresh child form; a FormType other than these two leaves the body
            // unchanged.
            switch (formType)
            {
                case FormType.UserCenterForm:
                    UserCenterForm userCenterForm = new UserCenterForm() { TopLevel = false, Dock = DockStyle.Fill };
                    ClearBottomPanel();
                    bottomPanel.Controls.Add(userCenterForm);
                    userCenterForm.Show();
                    break;
                case FormType.SetUpForm:
                    SetUpForm setUpForm = new SetUpForm() { TopLevel = false, Dock = DockStyle.Fill };
                    ClearBottomPanel();
                    bottomPanel.Controls.Add(setUpForm);
                    setUpForm.Show();
                    break;
            }
        }
        /// <summary>
        /// Builds the same settings view as Show(FormType.SetUpForm); both header settings controls
        /// are wired to this handler.
        /// </summary>
        private void setUpPic_Click(object sender, EventArgs e)
        {
            var setUpForm = new SetUpForm() { TopLevel = false, Dock = DockStyle.Fill };
            ClearBottomPanel();
            bottomPanel.Controls.Add(setUpForm);
            setUpForm.Show();
        }
        /// <summary>
        /// 获取产品结果
        /// </summary>
        public void GetBottomPanelOfMainForm(BottomPanelOfMainFormType formType, string productId, SearchData searchData = null)
        {
            // Without catalogue data or a sign-in, the login window opens as the person icon opens it; the panel stays.
            if (formType == BottomPanelOfMainFormType.Login)
            {
                personPic_Click(this, EventArgs.Empty);
                return;
            }
            ClearBottomPanel();
            // A loader form is shown before the requested view is built and closed after that view
            // is shown.
            LoaderForm loaderForm = new LoaderForm() { TopLevel = false };
            loaderForm.Dock = DockStyle.Fill;
            bottomPanel.Controls.Add(loaderForm);
            loaderForm.Show();
            switch (formType)
            {
                case BottomPanelOfMainFormType.ProdType:
                    // ProdType and ModelType pass an empty product id; only Result forwards
                    // productId and the optional searchData.
                    BottomPanelOfMainForm prodTypeForm = new BottomPanelOfMainForm(BottomPanelOfMainFormType.ProdType, string.Empty) { TopLevel = false };
                    prodTypeForm.Dock = DockStyle.Fill;
                    bottomPanel.Controls.Add(prodTypeForm);
                    prodTypeForm.Show();
                    break;
                case BottomPanelOfMainFormType.ModelType:
                    BottomPanelOfMainForm modelTypeForm = new BottomPanelOfMainForm(BottomPanelOfMainFormType.ModelType, string.Empty) { TopLevel = false };
                    modelTypeForm.Dock = DockStyle.Fill;
                    bottomPanel.Controls.Add(modelTypeForm);
                    modelTypeForm.Show();
                    break;
                case BottomPanelOfMainFormType.Result:
                    BottomPanelOfMainForm resultForm = new BottomPanelOfMainForm(BottomPanelOfMainFormType.Result, productId,searchData) { TopLevel = false };
                    resultForm.Dock = DockStyle.Fill;
                    bottomPanel.Controls.Add(resultForm);
                    resultForm.Show();
                    break;
            }
            loaderForm.Close();
            // Re-enables the logo that logoPictureBox_Click disables before it starts a reset.
            logoPictureBox.Enabled = true;
        }
        /// <summary>
        /// Empties the panel and disposes the forms it showed; every view is built anew when it is shown again.
        /// </summary>
        private void ClearBottomPanel()
        {
            // ToList copies the collection first, because disposing a control removes it from
            // Controls and would otherwise change the collection while it is enumerated.
            foreach (Control shown in bottomPanel.Controls.Cast<Control>().ToList())
                shown.Dispose();
            bottomPanel.Controls.Clear();
        }
        private void logoPictureBox_Click(object sender, EventArgs e)
        {
            // The logo stays disabled until GetBottomPanelOfMainForm finishes and enables it
            // again.
            logoPictureBox.Enabled = false;
            Reset();
        }
        /// <summary>
        /// 重置
        /// </summary>
        public void Reset() { GetBottomPanelOfMainForm(BottomPanelOfMainFormType.ModelType, string.Empty, null); }

        /// <summary>
        /// 退出登录
        /// </summary>
        public void LogOut(LogOutType outType)
        {
            try
            {
                // Only token expiry shows a message. The owner is a new TopMost form so the box
                // appears above the host window; it is disposed once the box is closed.
                if (outType == LogOutType.TokenLostEfficacy)
                    using (var owner = new Form() { TopMost = true, StartPosition = FormStartPosition.CenterParent })
                        MessageBox.Show(owner, "Token失效了！");

                // The logout call runs on the thread pool with the token it ends. The user is signed
                // out at once; the continuation clears the cache whether that call succeeded or
                // failed, after it finishes, unless a new sign-in has replaced the token meanwhile.
                var token = Cache.Token;
                Cache.Login = false;
                _ = Task.Run(async () => await APIHelper.LogOutAsync())
                .ContinueWith(t =>
                {
                    if (Cache.Token != token) return;
                    Cache.Login = false;
                    Cache.Token = string.Empty;
                    Cache.CustomerCode = string.Empty;
                    // Here the collection caches become null, while CheckToken sets them to new
                    // empty lists.
                    Cache.ModelCollectListRes = null;
                    Cache.productCollectRes = null;
                });
                // The label and view are reset at once on the calling thread, without waiting for
                // the logout call to finish.
                guestLbl.Text = "登录";
                Reset();
            }
            catch (Exception ex)
            {
                // A failure before the Reset above still returns the body to the model-type view.
                LogHelper.WriteLog(this.GetType().Name, "LogOut:" + ex.Message, ex, LogType.Error);
                Reset();
            }
        }
        public void CheckToken(ResDatas resDatas)
        {
            // Code 1009 is the only code acted on: it shows the token message and clears the
            // sign-in locally, without the server logout call that LogOut makes.
            if (resDatas.code == 1009)
            {
                using (var owner = new Form() { TopMost = true, StartPosition = FormStartPosition.CenterParent })
                    MessageBox.Show(owner, "Token失效了！");
                Cache.Login = false;
                Cache.Token = string.Empty;
                Cache.CustomerCode = string.Empty;
                Cache.ModelCollectListRes = new List<ModelCollectListRes>();
                Cache.productCollectRes = new List<ProductCollectRes>();
                guestLbl.Text = "登录";
                Reset();
            }
        }
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Every close runs LogOut, so the server logout call and the deferred cache clear
            // start each time; LogOutType.LogOut shows no message.
            LogOut(LogOutType.LogOut);
        }
    }
}
