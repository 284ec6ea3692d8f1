/*
 * Borderless white placeholder form with a centred loading picture and a 40-pixel caption along
 * its bottom, meant to sit in a panel while content is fetched.
 */
using System.Drawing;
using System.Windows.Forms;

namespace sw_fa_prod_selector_online.UI.Forms
{
    /// <summary>
    /// 加载中: shown in a panel while its content is fetched.
    /// </summary>
    public class LoaderForm : Form
    {
        public LoaderForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            BackColor = Color.White;
            Name = "LoaderForm";
            var picture = new PictureBox
            {
                Dock = DockStyle.Fill,
                SizeMode = PictureBoxSizeMode.CenterImage,
                Image = global::sw_fa_prod_selector_online.UI.Properties.Resources.loading
            };
            var label = new Label { Dock = DockStyle.Bottom, Height = 40, Text = "加载中...", TextAlign = ContentAlignment.TopCenter };
            // The Fill picture is added before the Bottom label so the label takes its 40 pixels
            // first and the picture centres in the rest.
            Controls.Add(picture);
            Controls.Add(label);
        }
    }
}
