/*
 * User-centre page listing the favourite products and favourite order codes in two tabs.
 * LoadCollectsAsync fetches both lists into Cache. ReloadAsync runs on Load and after each
 * successful delete; it rebuilds the rows from Cache and passes a failed reply to
 * MainForm.mainForm.CheckToken. Each row either opens its product page after resetting the
 * navigation trail or deletes the favourite through the service. The sign-out button hands over to
 * MainForm.mainForm.LogOut.
 */
using Newtonsoft.Json;
using sw_fa_prod_selector_online.Common.Extend;
using sw_fa_prod_selector_online.Model;
using sw_fa_prod_selector_online.Model.APIReq;
using sw_fa_prod_selector_online.Model.APIRes;
using sw_fa_prod_selector_online.Model.Business;
using sw_fa_prod_selector_online.Model.Enumable;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace sw_fa_prod_selector_online.UI.Forms
{
    /// <summary>
    /// 用户中心: the signed-in customer, the favourite products and order codes (open or delete), sign-out.
    /// </summary>
    public class UserCenterForm : Form
    {
        /// <summary>
        /// The first fetch of the favourites.
        /// </summary>
        public Task Loading;
        /// <summary>
        /// Both are top-down, non-wrapping lists, so each row sits on its own line and the tab
        /// scrolls vertically.
        /// </summary>
        public FlowLayoutPanel productFlow, modelFlow;

        public UserCenterForm()
        {
            Name = "UserCenterForm";
            FormBorderStyle = FormBorderStyle.None;
            BackColor = Color.White;
            Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            var topPanel = new Panel { Dock = DockStyle.Top, Height = 44 };
            topPanel.Controls.Add(new Label { Name = "customerLbl", Location = new Point(15, 14), AutoSize = true, Text = "当前用户：" + Cache.CustomerCode });
            var logOutBtn = new Button { Name = "logOutBtn", Text = "退出登录", Location = new Point(430, 9), Size = new Size(100, 27) };
            logOutBtn.Click += (s, e) => MainForm.mainForm.LogOut(LogOutType.LogOut);
            topPanel.Controls.Add(logOutBtn);
            productFlow = new FlowLayoutPanel { Name = "productFlow", Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection.TopDown, WrapContents = false };
            modelFlow = new FlowLayoutPanel { Name = "modelFlow", Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection.TopDown, WrapContents = false };
            var tabControl = new TabControl { Dock = DockStyle.Fill };
            var productPage = new TabPage("收藏产品");
            productPage.Controls.Add(productFlow);
            var modelPage = new TabPage("收藏型号");
            modelPage.Controls.Add(modelFlow);
            tabControl.TabPages.Add(productPage);
            tabControl.TabPages.Add(modelPage);
            Controls.Add(tabControl);
            // The Fill tab control is added before the Top bar so the 44-pixel bar keeps its edge
            // and the tabs fill the rest.
            Controls.Add(topPanel);
            // The fetch starts once the form is shown in the panel, so a refused token's reset clears it away.
            Load += (s, e) => Loading = ReloadAsync();
        }

        /// <summary>
        /// 获取收藏: both favourite lists into the cache; answers the reply that failed (code 1009 without a valid
        /// token), or the last one.
        /// </summary>
        public static async Task<ResDatas> LoadCollectsAsync()
        {
            // Products come first: a null or failed product reply is returned at once, and the
            // model list is not requested.
            var productRes = await APIHelper.GetCollectsAsync(Cache.MerchantId);
            if (productRes == null || !productRes.success) return productRes;
            // Missing data at either level becomes an empty list, so callers can iterate without
            // null checks. If the model request then fails, the product list has already been
            // replaced.
            Cache.productCollectRes = JsonConvert.DeserializeObject<GetProductCollectRes>(productRes.data.ToString())?.data?.ToList() ?? new List<ProductCollectRes>();
            var modelRes = await APIHelper.ModelCollectListAsync(Cache.MerchantId);
            if (modelRes == null || !modelRes.success) return modelRes;
            Cache.ModelCollectListRes = JsonConvert.DeserializeObject<GetModelCollectListRes>(modelRes.data.ToString())?.sourceList?.ToList() ?? new List<ModelCollectListRes>();
            // On success the model reply stands for both requests.
            return modelRes;
        }

        private async Task ReloadAsync()
        {
            try
            {
                var resDatas = await LoadCollectsAsync();
                // On a failed reply the old rows stay in place. A null reply skips CheckToken as
                // well.
                if (resDatas == null || !resDatas.success)
                {
                    if (resDatas != null) MainForm.mainForm.CheckToken(resDatas);
                    return;
                }
                // Rows are rebuilt from Cache, not from a reply, so they show what
                // LoadCollectsAsync just stored.
                productFlow.Controls.Clear();
                foreach (var item in Cache.productCollectRes)
                    productFlow.Controls.Add(Row(item.productName, () => Open(item.productId, null), () => APIHelper.CollectAsync(CollectStatus.CancelCollect, item.productId)));
                modelFlow.Controls.Clear();
                foreach (var item in Cache.ModelCollectListRes)
                    modelFlow.Controls.Add(Row(item.fullModel + "  " + item.productName, () => Open(item.productId, new SearchData { codeName = item.codeName, fullPattern = item.fullModel }), () => APIHelper.ModelCollectDeleteAsync(item.id)));
                // The hint is added after the rows, so it appears only in a tab that has none.
                if (Cache.productCollectRes.Count == 0) productFlow.Controls.Add(new Label { AutoSize = true, Margin = new Padding(10, 20, 0, 0), Text = "暂无收藏~" });
                if (Cache.ModelCollectListRes.Count == 0) modelFlow.Controls.Add(new Label { AutoSize = true, Margin = new Padding(10, 20, 0, 0), Text = "暂无收藏~" });
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType().Name, "加载收藏报错：" + ex.Message, ex, LogType.Error);
            }
        }

        /// <summary>
        /// Builds a 500×32 row: the link at x 10, up to 390 pixels wide, and the delete button at x
        /// 410.
        /// </summary>
        private Panel Row(string text, Action open, Func<Task<ResDatas>> delete)
        {
            var row = new Panel { Size = new Size(500, 32) };
            var link = new LinkLabel { Location = new Point(10, 8), Size = new Size(390, 20), Text = text };
            link.LinkClicked += (s, e) => open();
            var deleteBtn = new Button { Text = "删除", Location = new Point(410, 3), Size = new Size(70, 26) };
            deleteBtn.Click += async (s, e) =>
            {
                // A failed reply goes to CheckToken; a successful one reloads the whole page so
                // both tabs match the service. A null reply does neither.
                var resDatas = await delete();
                if (resDatas != null && !resDatas.success) MainForm.mainForm.CheckToken(resDatas);
                if (resDatas != null && resDatas.success) Loading = ReloadAsync();
            };
            row.Controls.Add(link);
            row.Controls.Add(deleteBtn);
            return row;
        }

        private void Open(string productId, SearchData searchData)
        {
            // Resets the trail, as a search hit does, before the product page opens.
            GlobalNavigationBar.NavigationBars = new List<NavigationBarModel>();
            MainForm.mainForm.GetBottomPanelOfMainForm(BottomPanelOfMainFormType.Result, productId, searchData);
        }
    }
}
