/*
 * Builds the main window's lower panel in one of three modes chosen once in the constructor: a
 * search home with a text box, two buttons and a result flow; the catalogue form hosted inside; or
 * a product page. Search hits and the catalogue button both reset
 * GlobalNavigationBar.NavigationBars, then hand a mode, a product id and an optional SearchData to
 * MainForm.mainForm.GetBottomPanelOfMainForm. The last search text lives on
 * MainForm.mainForm.searchTxt, so a new home panel replays it. Loading exposes the fetch in
 * progress so callers can await it.
 */
using Newtonsoft.Json;
using sw_fa_prod_selector_online.Common.Extend;
using sw_fa_prod_selector_online.Model.APIReq;
using sw_fa_prod_selector_online.Model.APIRes;
using sw_fa_prod_selector_online.Model.Business;
using sw_fa_prod_selector_online.Model.Enumable;
using sw_fa_prod_selector_online.UI.Component;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace sw_fa_prod_selector_online.UI.Forms
{
    /// <summary>
    /// 主窗口底部面板: the model search home (ModelType), the catalogue (ProdType) or a product's page (Result).
    /// </summary>
    public partial class BottomPanelOfMainForm : Form
    {
        /// <summary>
        /// Constructor arguments kept for the mode's builder; a caller that omits them gets an
        /// empty product id and a null SearchData.
        /// </summary>
        private readonly BottomPanelOfMainFormType _formType;
        private readonly string _productId;
        private readonly SearchData _searchData;
        /// <summary>
        /// The fetch the panel starts with (search of the kept text, or the product page); done at once when there is none.
        /// </summary>
        public Task Loading = Task.FromResult(0);
        /// <summary>
        /// Created only by InitModelType; in the catalogue and product modes both stay null.
        /// </summary>
        public TextBox searchBox;
        public FlowLayoutPanel resultFlow;

        /// <summary>
        /// 底部面板
        /// </summary>
        public BottomPanelOfMainForm(BottomPanelOfMainFormType formType, string productId = "", SearchData searchData = null)
        {
            _formType = formType;
            _productId = productId;
            _searchData = searchData;
            Name = "BottomPanelOfMainForm";
            FormBorderStyle = FormBorderStyle.None;
            BackColor = Color.White;
            Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            // A builder that throws is logged with the mode and its message. The panel keeps
            // whatever controls were already added, and the caller gets no exception.
            try
            {
                // A mode outside the three cases builds nothing, leaving an empty white panel.
                switch (formType)
                {
                    case BottomPanelOfMainFormType.ModelType:
                        InitModelType();
                        break;
                    case BottomPanelOfMainFormType.ProdType:
                        InitProdType();
                        break;
                    case BottomPanelOfMainFormType.Result:
                        InitResult();
                        break;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType().Name, formType + ":" + ex.Message, ex, LogType.Error);
            }
        }

        #region 型号搜索
        private void InitModelType()
        {
            // Fixed layout in the 50-pixel bar: the 320-wide box at x 15, the search button at 345
            // and the catalogue button at 425. Each control starts 10 pixels past the previous
            // one's right edge (15+320+10=345, 345+70+10=425).
            var topPanel = new Panel { Dock = DockStyle.Top, Height = 50 };
            // Prefills the last searched text; when MainForm.mainForm is null the box starts
            // empty.
            searchBox = new TextBox { Name = "searchBox", Location = new Point(15, 13), Width = 320, Text = MainForm.mainForm?.searchTxt ?? string.Empty };
            // Enter in the box runs the same handler as the button.
            searchBox.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) searchBtn_Click(s, e); };
            var searchBtn = new Button { Name = "searchBtn", Text = "搜索", Location = new Point(345, 11), Size = new Size(70, 27) };
            searchBtn.Click += searchBtn_Click;
            var catalogueBtn = new Button { Name = "catalogueBtn", Text = "产品目录", Location = new Point(425, 11), Size = new Size(100, 27) };
            catalogueBtn.Click += catalogueBtn_Click;
            topPanel.Controls.Add(searchBox);
            topPanel.Controls.Add(searchBtn);
            topPanel.Controls.Add(catalogueBtn);
            resultFlow = new FlowLayoutPanel { Name = "resultFlow", Dock = DockStyle.Fill, AutoScroll = true, Padding = new Padding(10, 0, 0, 0) };
            // The Fill flow is added before the Top bar so the bar takes its edge first and the
            // flow gets the remaining space.
            Controls.Add(resultFlow);
            Controls.Add(topPanel);
            // Coming back to the home panel repeats the search the text box keeps.
            if (!string.IsNullOrWhiteSpace(searchBox.Text))
                Loading = SearchAsync(searchBox.Text);
        }

        /// <summary>
        /// Replaces Loading before awaiting, so anyone awaiting Loading afterwards waits on this
        /// newest search. It is async void because it is an event handler, and SearchAsync catches
        /// its own errors.
        /// </summary>
        private async void searchBtn_Click(object sender, EventArgs e)
        {
            Loading = SearchAsync(searchBox.Text);
            await Loading;
        }

        private void catalogueBtn_Click(object sender, EventArgs e)
        {
            // A fresh trail: the catalogue opens at its root.
            GlobalNavigationBar.NavigationBars = new List<NavigationBarModel>();
            // The emptied trail is what makes InitProdType choose NavigateTo and open the
            // catalogue at its root.
            MainForm.mainForm.GetBottomPanelOfMainForm(BottomPanelOfMainFormType.ProdType, string.Empty);
        }

        /// <summary>
        /// 全局搜索: matches the text against the merchant's product names and order codes.
        /// </summary>
        public async Task SearchAsync(string text)
        {
            try
            {
                // Stored before the request, so a later home panel replays this text even when the
                // search fails or finds nothing.
                MainForm.mainForm.searchTxt = text;
                // Removes the old tiles while the request is pending.
                resultFlow.Controls.Clear();
                var resDatas = await APIHelper.GlobalSearchAsync(text, Cache.MerchantId);
                GlobalSearchProductRes searchRes = null;
                // A null reply, a reply with success false, or one with missing data all fall
                // through to the empty-result label.
                if (resDatas != null && resDatas.success && resDatas.data != null)
                    searchRes = JsonConvert.DeserializeObject<GlobalSearchProductRes>(resDatas.data.ToString());
                // Cleared again after the await. The continuation clears and refills without
                // yielding, so two overlapping searches cannot mix their tiles; the one that
                // finishes last is shown.
                resultFlow.Controls.Clear();
                if (searchRes?.resultVOS == null || searchRes.resultVOS.Length == 0)
                {
                    resultFlow.Controls.Add(new Label { Name = "emptyLbl", AutoSize = true, Margin = new Padding(10, 30, 0, 0), Text = "未找到相关产品，换个关键词试试~" });
                    return;
                }
                // One tile per hit, in the order the service returned them.
                foreach (var item in searchRes.resultVOS)
                    resultFlow.Controls.Add(SearchTile(item));
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType().Name, "搜索报错：" + ex.Message, ex, LogType.Error);
            }
        }

        /// <summary>
        /// Builds a 120×145 tile: the 100×100 picture at (10,0) and the caption at y 105. For an
        /// order-code hit, a blue 18-pixel line at y 125 shows the matched record.
        /// </summary>
        private Panel SearchTile(SearchProductRes item)
        {
            var tile = new Panel { Name = "panel" + item.productId, Size = new Size(120, 145), Tag = item };
            var picture = new OnlineImgPictureBox(item.productImage) { Name = item.productId, Location = new Point(10, 0), Cursor = Cursors.Hand };
            var nameTxt = new AimTextbox
            {
                Name = item.productId + "Txt",
                Location = new Point(10, 105),
                Size = new Size(100, 20),
                BorderStyle = BorderStyle.None,
                TextAlign = HorizontalAlignment.Center,
                Cursor = Cursors.Hand,
                Text = item.name
            };
            // Both the picture and the caption open the hit; each lambda captures this tile's
            // item.
            picture.Click += (s, e) => OpenSearchHit(item);
            nameTxt.Click += (s, e) => OpenSearchHit(item);
            // The tooltip shows the name, plus the matched record on a second line when
            // hitCodeName is set.
            new ToolTip().SetToolTip(picture, item.name + (string.IsNullOrWhiteSpace(item.hitCodeName) ? string.Empty : "\r\n" + item.hitSelectedRecord));
            tile.Controls.Add(picture);
            tile.Controls.Add(nameTxt);
            if (!string.IsNullOrWhiteSpace(item.hitCodeName))
                tile.Controls.Add(new Label { Location = new Point(10, 125), Size = new Size(100, 18), TextAlign = ContentAlignment.MiddleCenter, ForeColor = Color.FromArgb(0, 120, 215), Text = item.hitSelectedRecord });
            return tile;
        }

        /// <summary>
        /// A hit opens the product's page; an order-code hit brings its code and the searched record along.
        /// </summary>
        private void OpenSearchHit(SearchProductRes item)
        {
            GlobalNavigationBar.NavigationBars = new List<NavigationBarModel>();
            // Only an order-code hit carries SearchData; a plain name hit opens the product page
            // with null.
            var searchData = string.IsNullOrWhiteSpace(item.hitCodeName) ? null : new SearchData { codeName = item.hitCodeName, fullPattern = item.hitSelectedRecord };
            MainForm.mainForm.GetBottomPanelOfMainForm(BottomPanelOfMainFormType.Result, item.productId, searchData);
        }
        #endregion

        #region 产品目录
        private void InitProdType()
        {
            // Back from a product page opened in the catalogue (the trail ends with it), the catalogue returns to
            // where it was; otherwise it starts at its root.
            var last = GlobalNavigationBar.NavigationBars.LastOrDefault();
            // Return when the trail's last entry is a product page; NavigateTo for an empty trail
            // or any other last entry.
            var refleshType = last != null && last.BarType == BarType.Product ? RefleshType.Return : RefleshType.NavigateTo;
            // The catalogue form is hosted as a child control, which needs TopLevel off before it
            // is added, and it fills the whole panel.
            var catalogue = new BottomOfMainForm2(refleshType) { TopLevel = false, Dock = DockStyle.Fill };
            Controls.Add(catalogue);
            catalogue.Show();
        }
        #endregion

        /// <summary>
        /// 打开链接 in the system's browser.
        /// </summary>
        public static void OpenUrl(string url)
        {
            // Logged before the attempt, so the log shows the address even when starting it fails.
            LogHelper.WriteLog("BottomPanelOfMainForm", "打开链接：" + url, null, LogType.Info);
            try
            {
                // Any exception from starting the address is caught and logged, so a bad or
                // missing address never reaches the caller.
                Process.Start(url);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("BottomPanelOfMainForm", "打开链接失败：" + ex.Message + "-" + url, ex, LogType.Error);
            }
        }
    }
}
