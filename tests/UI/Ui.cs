using SolidWorks.Interop.sldworks;
using sw_fa_prod_selector_online.Common.Extend;
using sw_fa_prod_selector_online.UI;
using sw_fa_prod_selector_online.UI.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace Tests.UI
{
    /// <summary>
    /// Drives the add-in's windows on the test's thread: starts it as the CAD program does, pumps its message loop
    /// while its calls run, clicks controls and answers its message boxes.
    /// </summary>
    public static class Ui
    {
        /// <summary>Runs the message loop until the condition holds (fails after the timeout).</summary>
        public static void Pump(Func<bool> until, int timeoutMs = 15000)
        {
            var end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!until())
            {
                Assert.True(DateTime.Now < end, "timed out waiting for the window");
                Application.DoEvents();
                Thread.Sleep(5);
            }
            Application.DoEvents();
        }

        public static void Wait(Task task) => Pump(() => task.IsCompleted);

        /// <summary>
        /// Pumps until the condition holds and still holds once the add-in's calls sent beside it have landed (the
        /// catalogue queries a node once for its selection and again for its expansion).
        /// </summary>
        public static void Settle(Func<bool> until)
        {
            Pump(until);
            Quiet(500);
            Pump(until);
        }

        /// <summary>Runs the message loop for a while.</summary>
        public static void Quiet(int ms)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static void Click(Control control) =>
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });

        public static T Find<T>(Control parent, string name = null) where T : Control => All(parent).OfType<T>().First(c => name == null || c.Name == name);

        public static IEnumerable<Control> All(Control parent) => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        /// <summary>Answers every message box shown while it is in use, and keeps their texts.</summary>
        public sealed class Dialogs : IDisposable
        {
            public readonly List<string> Texts = new List<string>();
            private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };

            public Dialogs(DialogResult answer)
            {
                timer.Tick += (s, e) =>
                {
                    foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        Texts.Add(box.Text + ":" + box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(box));
                        box.DialogResult = answer;
                    }
                };
                timer.Start();
            }

            public void Dispose() => timer.Dispose();
        }

        /// <summary>Answers the message boxes of the running test.</summary>
        public static Dialogs Boxes;

        /// <summary>The CAD program's part: creates the add-in and connects it to the CAD stand-in.</summary>
        public static SwAddin Start(SldWorks swApp = null, DialogResult answer = DialogResult.No)
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Cache.Login = false;
            Cache.Token = string.Empty;
            Cache.CategoryInfoRes = null;
            Boxes?.Dispose();
            Boxes = new Dialogs(answer);
            var addin = new SwAddin();
            Assert.True(addin.ConnectToSW(swApp ?? new SldWorks(), 1));
            return addin;
        }

        /// <summary>The panel the main window shows now.</summary>
        public static T Panel<T>() where T : Form => MainForm.mainForm.bottomPanel.Controls.OfType<T>().Last();

        /// <summary>
        /// Closes the windows and lets the add-in's background calls (log uploads read the settings file the
        /// service fixture rewrites) finish before the next test.
        /// </summary>
        public static void CloseAll()
        {
            Boxes?.Dispose();
            foreach (var form in Application.OpenForms.Cast<Form>().ToList()) form.Dispose();
            Quiet(300);
        }
    }
}
