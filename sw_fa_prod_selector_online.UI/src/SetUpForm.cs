/*
 * Settings page built entirely in the constructor. The preview-cache day count is read from
 * preViewCache.xml into a 1–999 spinner and written back by the save button. A clear button
 * removes the cached model rows and the model-cache folder. An about section shows the name,
 * description, two links and the version from Cache. Save and clear report their outcome in
 * msgLbl, not in message boxes.
 */
using sw_fa_prod_selector_online.BLL.Builder;
using sw_fa_prod_selector_online.Common.Extend;
using sw_fa_prod_selector_online.Model.Enumable;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace sw_fa_prod_selector_online.UI.Forms
{
    /// <summary>
    /// 设置: how many days previews and models stay cached, clearing the model cache, and about the add-in.
    /// </summary>
    public class SetUpForm : Form
    {
        /// <summary>
        /// Locates the program folder that holds the model-cache folder.
        /// </summary>
        private static readonly ProgramPathHelper _programPathHelper = new ProgramPathHelper();
        public NumericUpDown dayBox;
        public Label msgLbl;

        public SetUpForm()
        {
            Name = "SetUpForm";
            FormBorderStyle = FormBorderStyle.None;
            BackColor = Color.White;
            Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            // A missing or non-numeric value leaves day at 0.
            int.TryParse(XmlHelepr.ReadPreViewCache("preViewCache.xml", "preViewCache"), out int day);
            Controls.Add(new Label { Location = new Point(20, 24), AutoSize = true, Text = "缓存保留天数：" });
            // A day of 0 means no setting and shows 999; other values are clamped to the spinner's
            // range. For example, "30" gives 30, an empty value 999, "2000" 999 and "-5" 1.
            dayBox = new NumericUpDown { Name = "dayBox", Location = new Point(130, 20), Width = 80, Minimum = 1, Maximum = 999, Value = Math.Max(1, Math.Min(999, day == 0 ? 999 : day)) };
            var saveBtn = new Button { Name = "saveBtn", Text = "保存", Location = new Point(220, 18), Size = new Size(70, 27) };
            saveBtn.Click += saveBtn_Click;
            var clearBtn = new Button { Name = "clearBtn", Text = "清除模型缓存", Location = new Point(20, 60), Size = new Size(130, 27) };
            clearBtn.Click += clearBtn_Click;
            msgLbl = new Label { Name = "msgLbl", Location = new Point(160, 65), Size = new Size(360, 20), ForeColor = Color.FromArgb(0, 120, 215) };
            Controls.AddRange(new Control[] { dayBox, saveBtn, clearBtn, msgLbl });

            Controls.Add(new Label { Location = new Point(20, 110), AutoSize = true, Font = new Font(Font, FontStyle.Bold), Text = "关于" });
            // With no PlugBase the text is just the line break, which Trim turns into an empty
            // label.
            Controls.Add(new Label { Name = "aboutLbl", Location = new Point(20, 135), Size = new Size(500, 60), Text = (Cache.PlugBase?.Name + "\r\n" + Cache.PlugBase?.About).Trim() });
            var termsLink = new LinkLabel { Name = "termsLink", Location = new Point(20, 200), AutoSize = true, Text = "服务条款" };
            // Each link reads its address at click time, so it uses whatever PlugBase is in Cache
            // when clicked; a failure to open is left to OpenUrl's catch.
            termsLink.LinkClicked += (s, e) => BottomPanelOfMainForm.OpenUrl(Cache.PlugBase?.TermsOfService);
            var websiteLink = new LinkLabel { Name = "websiteLink", Location = new Point(120, 200), AutoSize = true, Text = "官方网站" };
            websiteLink.LinkClicked += (s, e) => BottomPanelOfMainForm.OpenUrl(Cache.PlugBase?.OfficialWebsite);
            Controls.AddRange(new Control[] { termsLink, websiteLink });
            Controls.Add(new Label { Name = "versionLbl", Location = new Point(20, 235), AutoSize = true, Text = "版本：v" + Cache.Version });
        }

        private void saveBtn_Click(object sender, EventArgs e)
        {
            // Writes the spinner value as text, e.g. "30", under the same file and key the
            // constructor reads.
            XmlHelepr.CreatePreViewCache("preViewCache.xml", "preViewCache", dayBox.Value.ToString());
            msgLbl.Text = $"已保存：缓存保留{dayBox.Value}天";
        }

        /// <summary>
        /// 清除模型缓存: the cache rows and the cached model files.
        /// </summary>
        private void clearBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // The rows go first, then the folder named by the enum member's name. If either
                // throws, the rest of the step is skipped and the label shows the failure.
                new BuModelCacheBLL().DelteAll();
                FileHelper.DirectoryDelete(Path.Combine(_programPathHelper.GetProgramPath(), ModelFloderType.模型缓存文件夹.ToString()));
                msgLbl.Text = "模型缓存已清除";
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType().Name, "清除模型缓存失败：" + ex.Message, ex, LogType.Error);
                msgLbl.Text = "清除模型缓存失败";
            }
        }
    }
}
