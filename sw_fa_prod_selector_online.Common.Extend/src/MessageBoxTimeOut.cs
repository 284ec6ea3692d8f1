/*
 * Shows a modal MessageBox that closes itself after timeout milliseconds. Each Show stores the
 * caption, starts a WinForms timer, then blocks in MessageBox.Show. The modal box pumps messages,
 * so the timer's Tick still runs. The Tick looks up a top-level window by that caption and posts
 * WM_CLOSE to it.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace sw_fa_prod_selector_online.Common.Extend {
    public class MessageBoxTimeOut {
        [DllImport("user32.dll", EntryPoint = "FindWindow", CharSet = CharSet.Auto)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        [DllImport("user32.dll", EntryPoint = "PostMessage", CharSet = CharSet.Auto)]
        private static extern int PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// One shared caption for all calls: a Show started before an earlier timer fires makes
        /// that timer look for the newer caption.
        /// </summary>
        private static string _caption;
        private const int WM_CLOSE = 0x0010;


        #region 打开指定时间自动关闭的对话框
        public static void Show(string text, string caption, int timeout) {
            _caption = caption;
            MessageBoxTimeOut.StartTimer(timeout);
            MessageBox.Show(text, caption);
        }
        public static void Show(string text, string caption, int timeout, MessageBoxButtons buttons) {
            _caption = caption;
            MessageBoxTimeOut.StartTimer(timeout);
            MessageBox.Show(text, caption, buttons);
        }
        public static void Show(string text, string caption, int timeout, MessageBoxButtons buttons, MessageBoxIcon icon) {
            _caption = caption;
            MessageBoxTimeOut.StartTimer(timeout);
            MessageBox.Show(text, caption, buttons, icon);
        }
        public static void Show(IWin32Window owner, string text, string caption, int timeout) {
            _caption = caption;
            MessageBoxTimeOut.StartTimer(timeout);
            MessageBox.Show(owner, text, caption);
        }
        public static void Show(IWin32Window owner, string text, string caption, int timeout, MessageBoxButtons buttons) {
            _caption = caption;
            MessageBoxTimeOut.StartTimer(timeout);
            MessageBox.Show(owner, text, caption, buttons);
        }
        public static void Show(IWin32Window owner, string text, string caption, int timeout, MessageBoxButtons buttons, MessageBoxIcon icon) {
            _caption = caption;
            MessageBoxTimeOut.StartTimer(timeout);
            MessageBox.Show(owner, text, caption, buttons, icon);
        }
        #endregion

        private static void StartTimer(int interval) {
            // Timer Interval must be at least 1, so a timeout of 0 or less throws before any box
            // is shown.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer()
            {
                Interval = interval,
            };
            timer.Tick += new EventHandler(Timer_Tick);
            timer.Enabled = true;
        }
        private static void Timer_Tick(object sender, EventArgs e) {
            MessageBoxTimeOut.KillMessageBox();
            ((System.Windows.Forms.Timer)sender).Enabled = false;
        }
        private static void KillMessageBox() {

            // A null class name matches any top-level window with this title, and a box the user
            // already closed is not found, so nothing is posted.
            IntPtr ptr = FindWindow(null, _caption);
            if (ptr != IntPtr.Zero) {
                //? 也可用SendMessage.
                PostMessage(ptr, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
            }
        }
    }
}
