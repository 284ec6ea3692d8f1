using sw_fa_prod_selector_online.Common.Extend;
using sw_fa_prod_selector_online.Model.Enumable;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace sw_fa_prod_selector_online.UI.Component
{
    /// <summary>
    /// A tile's picture, loaded in the background from its online address; a blank address keeps the empty picture.
    /// </summary>
    public class OnlineImgPictureBox : PictureBox
    {
        public OnlineImgPictureBox(string path)
        {
            Size = new Size(100, 100);
            SizeMode = PictureBoxSizeMode.Zoom;
            BackgroundImageLayout = ImageLayout.Zoom;
            BackgroundImage = global::sw_fa_prod_selector_online.UI.Properties.Resources.empty_03;
            if (string.IsNullOrWhiteSpace(path)) return;
            try
            {
                LoadAsync(path);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType().Name, "加载图片报错：" + ex.Message + "-" + path, ex, LogType.Error);
            }
        }
    }
}
