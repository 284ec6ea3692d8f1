/*
 * Shows the product catalogue: a category tree on the left and tiles for the selected category's
 * child categories and products on the right. The constructor fills Cache.CategoryInfoRes once by
 * blocking on the service, builds the tree from it, and then either starts the navigation trail at
 * the root or restores the last position from GlobalNavigationBar.NavigationBars. Choosing a tree
 * node updates that trail by tree level, shows a LoaderForm while QueryByCategoryIdAsync runs,
 * then rebuilds rightPanel through LayOut. A category tile goes back into the tree through
 * CategoryJump, which runs menuTree_AfterSelect again. A product tile appends a Product entry to
 * the trail and asks MainForm.mainForm to show the Result panel for that id.
 */
using Newtonsoft.Json;
using sw_fa_prod_selector_online.Common.Extend;
using sw_fa_prod_selector_online.Model.APIReq;
using sw_fa_prod_selector_online.Model.APIRes;
using sw_fa_prod_selector_online.Model.Business;
using sw_fa_prod_selector_online.Model.Enumable;
using sw_fa_prod_selector_online.UI;
using sw_fa_prod_selector_online.UI.Component;
using sw_fa_prod_selector_online.UI.Extend;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace sw_fa_prod_selector_online.UI.Forms
{
    public partial class BottomOfMainForm2 : Form
    {
        /// <summary>
        /// Set by the constructor, so it holds the most recently constructed instance.
        /// </summary>
        public static BottomOfMainForm2 bottomOfMainForm2;
        /// <summary>
        /// Copied from the cache in the constructor; BindTree builds the tree from this list.
        /// </summary>
        public List<CategoryRes> categoris = new List<CategoryRes>();
        public List<ProductRes> products = new List<ProductRes>();
        /// <summary>
        /// WS_EX_COMPOSITED makes Windows paint the form and all its child controls bottom to top
        /// with double buffering, so rightPanel can be cleared and refilled without visible
        /// flicker.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                createParams.ExStyle |= 0x02000000;  // WS_EX_COMPOSITED
                return createParams;
            }
        }
        public BottomOfMainForm2(RefleshType refleshType)
        {
            InitializeComponent();
            // The static field is set before any data is loaded, so it points at this form even if
            // loading later fails and is logged.
            bottomOfMainForm2 = this;
            // This is a static setting: it turns off, for every control in the process, the check
            // that throws when a control is used from a thread other than the one that created it.
            Control.CheckForIllegalCrossThreadCalls = false;

            try
            {
                // The load runs on a thread-pool thread and the constructor blocks until it
                // finishes. Because its awaits do not resume on the UI thread, Wait does not
                // deadlock. A failure arrives wrapped in an AggregateException and is logged by
                // the catch below.
                Task.Run(async () => await GetAllMesAsync()).Wait();

                // Still null means the category service failed or returned no data, and the user
                // is sent to the Login panel instead.
                if (Cache.CategoryInfoRes != null)
                {
                    categoris = Cache.CategoryInfoRes.category.ToList();
                    products = Cache.CategoryInfoRes.product.ToList();
                    // If no category has pid "0", BindTree adds no root, Nodes[0] throws, and the
                    // catch logs it, leaving an empty tree. CollapseAll also undoes the Expand
                    // that BindTree calls on each root.
                    BindTree();
                    menuTree.CollapseAll();
                    menuTree.ImageList = imageList;
                    menuTree.ImageIndex = 0;
                    menuTree.Nodes[0].ImageIndex = 1;

                    // Return restores the position from the trail. NavigateTo and any other
                    // value start the trail at the root.
                    switch (refleshType)
                    {
                        case RefleshType.NavigateTo:
                            LoadMenu();
                            break;
                        case RefleshType.Return:
                            NavigateToMenu();
                            break;
                        default:
                            LoadMenu();
                            break;
                    }
                }
                else
                {
                    // No category data was loaded, so MainForm is asked for its Login panel with
                    // an empty id.
                    MainForm.mainForm.GetBottomPanelOfMainForm(BottomPanelOfMainFormType.Login, string.Empty);
                }
            }
            catch (Exception ex)
            {
                // Catches failures from both loading and the first selection; the form is still
                // built, with whatever the tree holds.
                LogHelper.WriteLog(this.GetType().Name, ex.Message, ex, LogType.Error);
            }
        }

        public void InitData(RefleshType refleshType)
        {

        }

        /// <summary>
        /// 获取目录树: the merchant's categories and products into the cache, once; left null when the service fails.
        /// </summary>
        private async Task GetAllMesAsync()
        {
            if (Cache.CategoryInfoRes != null) return;
            var resDatas = await APIHelper.GetCategorysAsync(Cache.MerchantId);
            // When the call fails nothing is cached, so the next construction tries the service
            // again. data is turned back into text with ToString and parsed as CategoryInfoRes.
            if (resDatas != null && resDatas.success && resDatas.data != null)
                Cache.CategoryInfoRes = JsonConvert.DeserializeObject<CategoryInfoRes>(resDatas.data.ToString());
        }

        /// <summary>
        /// 根据目录ID查询: the category's child categories and products; null when the service fails.
        /// </summary>
        private async Task<QueryByCategoryIdRes> QueryByCategoryIdAsync(string merchantId, string brandId, string categoryId, int pageNum, int pageSize)
        {
            var resDatas = await APIHelper.QueryByCategoryIdAsync(merchantId, brandId, categoryId, pageNum, pageSize);
            if (resDatas == null || !resDatas.success || resDatas.data == null) return null;
            return JsonConvert.DeserializeObject<QueryByCategoryIdRes>(resDatas.data.ToString());
        }

        /// <summary>
        /// 默认加载目录
        /// </summary>
        public void LoadMenu()
        {
            // Adds a Sort 0 entry for the first root. menuTree_AfterSelect, whenever it handles a
            // level-0 node, starts a new list and adds its own Sort 0 entry for that node.
            var goNavigationBar = new NavigationBarModel
            {
                Id = menuTree.Nodes[0].Tag.ToString(),
                Name = menuTree.Nodes[0].Text,
                Sort = 0,
                BarType = BarType.Catogery
            };

            GlobalNavigationBar.NavigationBars.Add(goNavigationBar);
            menuTree.SelectedNode = menuTree.Nodes[0];
        }
        /// <summary>
        /// 获取选中树状
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="tree"></param>
        /// <returns></returns>
        public TreeNode GetNode(string tag, TreeNodeCollection tree)
        {
            // This answers null when no node carries the tag, so the search goes on into the next
            // branches; only a null Tag (ToString throws) falls back to menuTree.TopNode.
            try
            {
                foreach (TreeNode item in tree)
                {
                    // The tree is searched depth first in display order, so if two nodes share an
                    // id the one met first is returned.
                    if (item.Tag.ToString() == tag)
                    {
                        return item;
                    }
                    if (item.Nodes.Count > 0)
                    {
                        var found = GetNode(tag, item.Nodes);
                        if (found != null)
                        {
                            return found;
                        }
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("BottomOfMainForm2-GetNode", ex.Message, ex, LogType.Error);
                return menuTree.TopNode;
            }
        }
        /// <summary>
        /// Like the other GetNode, this leaves node null when nothing matches. Only an exception sets it to
        /// TopNode, and that value propagates up through the recursive calls.
        /// </summary>
        public void GetNode(string tag, TreeNodeCollection tree, out TreeNode node)
        {
            node = null;
            try
            {
                foreach (TreeNode item in tree)
                {
                    if (node != null)
                    {
                        break;
                    }

                    if (item.Tag.ToString() == tag)
                    {
                        node = item;
                        break;
                    }
                    if (item.Nodes.Count > 0)
                    {
                        TreeNode found = null;
                        GetNode(tag, item.Nodes, out found);
                        if (found != null)
                        {
                            node = found;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("BottomOfMainForm2-GetNode", ex.Message, ex, LogType.Error);
                node = menuTree.TopNode;
            }
        }
        /// <summary>
        /// 返回目录
        /// </summary>
        public void NavigateToMenu()
        {
            try
            {
                // The trail holds the entries added while browsing; a product click appends an
                // entry whose Sort equals the count at that time.
                int count = GlobalNavigationBar.NavigationBars.Count;
                if (count > 1)
                {
                    // The last entry belongs to the page being left. For a trail of root (Sort 0),
                    // category A (Sort 1) and product P (Sort 2), P is removed and the highest
                    // remaining Sort, A, is restored.
                    GlobalNavigationBar.NavigationBars.Remove(GlobalNavigationBar.NavigationBars[count - 1]);
                    // OrderByDescending is stable, so with equal Sort values the earlier entry
                    // wins. An empty trail gives null, and reading Id throws, which is logged
                    // below with nothing shown.
                    var lastData = GlobalNavigationBar.NavigationBars.OrderByDescending(x => x.Sort).FirstOrDefault();
                    // An Id that matches no tree node yields null, and the trail restarts at the
                    // root through LoadMenu.
                    menuTree.SelectedNode = GetNode(lastData.Id, menuTree.Nodes);

                    if (menuTree.SelectedNode == null)
                    {
                        LoadMenu();
                    }
                    else
                    {
                        CategoryJump(lastData.Id, lastData.Name);
                    }
                }
                else
                {
                    // With a single entry nothing is removed; that entry itself is restored.
                    var lastData = GlobalNavigationBar.NavigationBars.OrderByDescending(x => x.Sort).FirstOrDefault();
                    menuTree.SelectedNode = GetNode(lastData.Id, menuTree.Nodes);

                    if (menuTree.SelectedNode == null)
                    {
                        LoadMenu();
                    }
                    else
                    {
                        CategoryJump(lastData.Id, lastData.Name);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(this.GetType().Name, "返回目录错误" + ex.Message, ex, LogType.Error);
            }
        }

        /// <summary>
        /// 绑定树结构
        /// </summary>
        void BindTree()
        {
            // Only categories with pid "0" become roots; every other category is placed under its
            // parent by createChildTree.
            var roots = categoris.Where(x => x.pid == "0");
            if (roots.Count() > 0)
            {
                foreach (var item in roots)
                {
                    if (item != null)
                    {
                        var node = new TreeNode(item.name) { Tag = item.id };
                        node.Expand();
                        createChildTree(node, categoris, item.id);

                        menuTree.Nodes.Add(node);
                    }
                }
            }
        }
        /// <summary>
        /// Attaches all categories whose pid equals the given id, recursing depth first. Each call
        /// scans the whole list, and a category whose pid chain leads back to itself would recurse
        /// without end.
        /// </summary>
        void createChildTree(TreeNode parentNode, List<CategoryRes> categories, string pid)
        {
            var children = categories.Where(x => x.pid == pid);
            foreach (var item in children)
            {
                var node = new TreeNode(item.name) { Tag = item.id };
                createChildTree(node, categories, item.id);

                parentNode.Nodes.Add(node);
            }
        }

        /// <summary>
        /// 左侧导航
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void menuTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The trail is keyed by tree level through Sort. A level-0 selection starts a fresh
            // list, and entries deeper than the node are dropped. An entry whose Sort equals the
            // node's level is overwritten in place; otherwise a new one is appended. With entries
            // Sort 0 and 1, selecting a level-2 node appends Sort 2, and a later level-1 selection
            // drops it and rewrites the Sort 1 entry's Id and Name.
            if (e.Node.Level == 0)
            {
                GlobalNavigationBar.NavigationBars = new List<NavigationBarModel>();
            }
            GlobalNavigationBar.NavigationBars.RemoveAll(x => x.Sort > e.Node.Level);
            var levelBar = GlobalNavigationBar.NavigationBars.FirstOrDefault(x => x.Sort == e.Node.Level);
            if (levelBar == null)
            {
                var goNavigationBar = new NavigationBarModel
                {
                    Id = e.Node.Tag.ToString(),
                    Name = e.Node.Text,
                    Sort = e.Node.Level,
                    BarType = BarType.Catogery
                };

                GlobalNavigationBar.NavigationBars.Add(goNavigationBar);
            }
            else
            {
                levelBar.Id = e.Node.Tag.ToString();
                levelBar.Name = e.Node.Text;
            }
            // Only the selected node and its siblings are restyled below; nodes on other levels
            // keep their colours, which is why CategoryJump clears the old selection's colours
            // first.
            TreeNodeCollection siblings = null;
            if (e.Node.Parent == null)
            {
                siblings = ((TreeView)sender).Nodes;
            }
            else
            {
                siblings = e.Node.Parent.Nodes;
            }
            QueryByCategoryIdRes queryByCategoryIdRes;
            // The chosen node is expanded and highlighted in white on blue with image 1; every
            // sibling is collapsed and reset to black with image 0.
            foreach (TreeNode item in siblings)
            {
                if (item != e.Node)
                {
                    item.Collapse();
                    item.ForeColor = Color.Black;
                    item.BackColor = Color.Empty;
                    item.ImageIndex = 0;
                    item.SelectedImageIndex = 0;
                }
                else
                {
                    item.Expand();
                    item.ForeColor = Color.White;
                    item.BackColor = Color.FromArgb(0, 120, 215);
                    item.ImageIndex = 1;
                    item.SelectedImageIndex = 1;
                }
            }
            // Earlier tiles are disposed before the loader is shown. A loader from a selection
            // that is still waiting is kept, so two quick selections can show two loaders until
            // each query returns.
            ClearRightPanel();
            var loaderForm = new LoaderForm
            {
                TopLevel = false,
                Dock = DockStyle.Fill
            };

            rightPanel.Controls.Add(loaderForm);
            loaderForm.Show();
            // One page of up to 1000 items is requested with an empty brand id; anything beyond
            // that is not fetched.
            queryByCategoryIdRes = await QueryByCategoryIdAsync(Cache.MerchantId, "", e.Node.Tag.ToString(), 1, 1000);
            loaderForm.Hide();
            loaderForm.Dispose();
            // The catalogue was left (and disposed) while the query ran: nothing is left to lay out.
            if (IsDisposed) return;
            // Each finished query clears the panel and lays out its own result, so when queries
            // overlap the one that finishes last stays on screen.
            ClearRightPanel();
            // The continuation already runs on the UI thread, so Invoke runs LayOut at once and
            // waits for it to finish.
            LayOutAction(this.Invoke, queryByCategoryIdRes);
        }

        /// <summary>
        /// Takes Control.Invoke as a delegate so LayOut runs on the form's UI thread.
        /// </summary>
        private void LayOutAction(Func<Delegate, object> invoke, QueryByCategoryIdRes queryByCategoryIdRes)
        {
            invoke.Invoke(new Action(() => { LayOut(queryByCategoryIdRes); }));
        }

        /// <summary>
        /// Empties rightPanel and disposes what it showed; a loader still waiting for its query is
        /// disposed by its own selection.
        /// </summary>
        private void ClearRightPanel()
        {
            // The list is copied before disposing, because disposing a control removes it from
            // rightPanel.Controls and would otherwise change the collection while it is being
            // enumerated.
            foreach (Control shown in rightPanel.Controls.Cast<Control>().Where(c => !(c is LoaderForm)).ToList())
                shown.Dispose();
            // Clear then detaches any loaders without disposing them; each one is disposed by the
            // selection that created it.
            rightPanel.Controls.Clear();
        }

        /// <summary>
        /// 节点展开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuTree_AfterExpand(object sender, TreeViewEventArgs e)
        {
            // Expanding a node runs the same handling as selecting it: the trail update, sibling
            // styling and a new query, even when the expanded node is not the selected one.
            menuTree_AfterSelect(sender, e);
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public void LayOut(QueryByCategoryIdRes queryByCategoryIdRes)
        {
            try
            {
                ClearRightPanel();
                // A null result, or a null list inside it, throws here and is logged below,
                // leaving the panel empty. Otherwise exactly one of the four count cases applies.
                if (queryByCategoryIdRes.productList.Count == 0 && queryByCategoryIdRes.category.Count == 0)
                {
                    SetDefaultImg(true);
                }
                else if (queryByCategoryIdRes.productList.Count > 0 && queryByCategoryIdRes.category.Count == 0)
                {
                    Panel panelZQ = new Panel();
                    panelZQ.Dock = DockStyle.Fill;
                    panelZQ.AutoScroll = true;
                    var productFlow = LoadProductForTable(queryByCategoryIdRes.productList);
                    panelZQ.Controls.Add(productFlow);
                    rightPanel.Controls.Add(panelZQ);
                }
                else if (queryByCategoryIdRes.productList.Count == 0 && queryByCategoryIdRes.category.Count > 0)
                {
                    Panel panelML = new Panel();
                    panelML.AutoScroll = true;
                    panelML.Dock = DockStyle.Fill;
                    var categoryFlow = LoadCategories(queryByCategoryIdRes.category);
                    panelML.Controls.Add(categoryFlow);
                    rightPanel.Controls.Add(panelML);
                }
                else if (queryByCategoryIdRes.category.Count > 0 && queryByCategoryIdRes.productList.Count > 0)
                {
                    Panel productPanel = new Panel();
                    productPanel.Dock = DockStyle.Top;
                    // The product area has a fixed height of 700 and scrolls inside its own flow
                    // panel.
                    productPanel.Height = 700;
                    productPanel.AutoScroll = true;
                    var productFlow = LoadProductForTable(queryByCategoryIdRes.productList);
                    productPanel.Controls.Add(productFlow);
                    rightPanel.Controls.Add(productPanel);

                    Panel lineOne = new Panel();
                    lineOne.Dock = DockStyle.Top;
                    lineOne.Height = 1;
                    lineOne.BackColor = Color.LightGray;
                    rightPanel.Controls.Add(lineOne);

                    Panel productLabelPanel = new Panel();
                    productLabelPanel.Height = 30;
                    productLabelPanel.Dock = DockStyle.Top;
                    Label productLabel = new Label();
                    productLabel.Text = "产品";
                    productLabel.Top = 7;
                    productLabelPanel.Controls.Add(productLabel);
                    rightPanel.Controls.Add(productLabelPanel);

                    Panel categoryPanel = new Panel();
                    categoryPanel.AutoScroll = false;
                    // Room is reserved for rows of three tiles at 135 each. For example, 7
                    // categories give 7 % 3 = 1, so (2 + 1) * 135 = 405; 6 give 270; up to 3 give
                    // 135.
                    int predictHeight = 135;
                    if (queryByCategoryIdRes.category.Count > 3)
                    {
                        predictHeight = queryByCategoryIdRes.category.Count % 3 > 0 ? (queryByCategoryIdRes.category.Count / 3 + 1) * 135 : (queryByCategoryIdRes.category.Count / 3 * 135);
                    }
                    categoryPanel.Height = predictHeight;
                    categoryPanel.Dock = DockStyle.Top;
                    var categoryFlow = LoadCategories(queryByCategoryIdRes.category);
                    categoryPanel.Controls.Add(categoryFlow);
                    rightPanel.Controls.Add(categoryPanel);

                    Panel lineTwo = new Panel();
                    lineTwo.Dock = DockStyle.Top;
                    lineTwo.Height = 1;
                    lineTwo.BackColor = Color.LightGray;
                    rightPanel.Controls.Add(lineTwo);

                    Panel categoryLabelPanel = new Panel();
                    categoryLabelPanel.Height = 30;
                    categoryLabelPanel.Dock = DockStyle.Top;
                    Label categoryLabel = new Label();
                    categoryLabel.Text = "目录";
                    categoryLabel.Top = 7;
                    categoryLabelPanel.Controls.Add(categoryLabel);
                    rightPanel.Controls.Add(categoryLabelPanel);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("BottomMainForm", ex.Message, ex, LogType.Error);
            }
        }

        /// <summary>
        /// 产品列表加载
        /// </summary>
        /// <param name="products"></param>
        /// <returns></returns>
        public FlowLayoutPanel LoadProductForTable(List<ProductListReq> products)
        {
            // Because of Dock Fill, Location has no effect. If building a tile throws, the loop
            // stops, the error is logged, and the panel is returned with the tiles built so far.
            FlowLayoutPanel flowLayoutPanelP = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                AutoScroll = true,
                Location = new Point(10, 0)
            };
            try
            {
                foreach (var item in products)
                {
                    Panel tempPanelP = new Panel
                    {
                        Name = "panel" + item.id,
                        Size = new Size(120, 125)
                    };

                    var pictureP = new OnlineImgPictureBox(item.path)
                    {
                        Name = item.id,
                        Tag = item.name,
                        Location = new Point(10, 0)
                    };

                    pictureP.Click += pictureBox_Click;
                    pictureP.MouseEnter += pictureBox_MouseEnter;
                    pictureP.MouseLeave += pictureBox_MouseLeave;

                    AimTextbox textBoxP = new AimTextbox
                    {
                        Name = item.id + "Txt",
                        Location = new Point(10, 105),
                        Size = new System.Drawing.Size(100, 20),
                        BorderStyle = BorderStyle.None,
                        TextAlign = HorizontalAlignment.Center,
                        Cursor = Cursors.Hand,
                        ForeColor = System.Drawing.ColorTranslator.FromHtml("#14171F"),
                        Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)))
                    };
                    TxtWithTip(textBoxP, item.name);
                    textBoxP.Click += TextBox_Click;

                    // All product pictures share the designer's picTip, while product names use
                    // productTip.
                    picTip.SetToolTip(pictureP, item.name);

                    tempPanelP.Controls.Add(pictureP);
                    tempPanelP.Controls.Add(textBoxP);
                    flowLayoutPanelP.Controls.Add(tempPanelP);
                }
            }
            catch(Exception ex)
            {
                LogHelper.WriteLog(this.GetType().Name, ex.Message, ex, LogType.Error);
            }

            return flowLayoutPanelP;
        }

        /// <summary>
        /// 产品图片单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pictureBox_Click(object sender, EventArgs e)
        {
            // Only product pictures from LoadProductForTable are wired to this handler, so Name is
            // a product id and Tag is its full name.
            PictureBox pictureP = (PictureBox)sender;

            var goNavigationBar = new NavigationBarModel
            {
                Id = pictureP.Name,
                Name = pictureP.Tag.ToString(),
                Sort= GlobalNavigationBar.NavigationBars.Count(),
                BarType = BarType.Product
            };

            GlobalNavigationBar.NavigationBars.Add(goNavigationBar);
            // MainForm is given the product id to show its Result panel.
            MainForm.mainForm.GetBottomPanelOfMainForm(BottomPanelOfMainFormType.Result, pictureP.Name);
        }
        /// <summary>
        /// 鼠标悬浮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pictureBox_MouseEnter(object sender, EventArgs e)
        {
            // Hovering shows a border and a hand cursor; MouseLeave removes the border again.
            PictureBox pictureP = (PictureBox)sender;
            //显示边框
            pictureP.BorderStyle = BorderStyle.FixedSingle;
            //设置手型鼠标
            pictureP.Cursor = Cursors.Hand;
        }
        /// <summary>
        /// 鼠标离开事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pictureBox_MouseLeave(object sender, EventArgs e)
        {
            PictureBox pictureP = (PictureBox)sender;
            //不显示边框
            pictureP.BorderStyle = BorderStyle.None;
        }
        public void TxtWithTip(TextBox textBox, string value)
        {
            textBox.Text = value;
            // Names longer than seven characters are cut to seven plus "...". For example,
            // "ABCDEFGHIJ" shows as "ABCDEFG..." while the tooltip keeps the full text. A null
            // value throws.
            if (value.Length > 7)
            {
                textBox.Text = textBox.Text.Substring(0, 7) + "...";
            }
            productTip.SetToolTip(textBox, value);
        }

        /// <summary>
        /// 文本框单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_Click(object sender, EventArgs e)
        {
            AimTextbox textBoxP = (AimTextbox)sender;
            // The three-character "Txt" suffix is stripped to get the id back: for example,
            // "42Txt" becomes "42".
            string id = textBoxP.Name.Substring(0, textBoxP.Name.Length - 3);
            var goNavigationBar = new NavigationBarModel
            {
                Id = id,
                // The text box shows a shortened name; its tooltip keeps the full one.
                Name = productTip.GetToolTip(textBoxP),
                Sort = GlobalNavigationBar.NavigationBars.Count(),
                BarType = BarType.Product
            };
            GlobalNavigationBar.NavigationBars.Add(goNavigationBar);
            MainForm.mainForm.GetBottomPanelOfMainForm(BottomPanelOfMainFormType.Result, id);
        }
        /// <summary>
        /// 分类加载
        /// </summary>
        /// <param name="categories"></param>
        /// <returns></returns>
        public FlowLayoutPanel LoadCategories(List<CategoryReq> categories)
        {
            // Built the same way as the product tiles, with the same 120 by 125 tile layout; an
            // exception stops the loop and the partly filled panel is returned.
            FlowLayoutPanel flowLayoutPanelP = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                AutoScroll = true,
                Location = new Point(10, 0),
            };
            try
            {
                foreach (var item in categories)
                {
                    Panel tempPanelP = new Panel
                    {
                        Name = "panel" + item.id,
                        Size = new Size(120, 125)
                    };
                    // Category pictures keep the name in Text rather than Tag, because
                    // categoryPictureBox_Click reads Text.
                    var pictureP = new OnlineImgPictureBox(item.path);
                    pictureP.Name = item.id;
                    pictureP.Text = item.name;
                    pictureP.Location = new Point(10, 0);
                    // categoryPictureBox_Click is the category handler that jumps within the
                    // tree. It differs from pictureBox_Click, which opens a product page; swapping
                    // the two sends category ids to the product detail form.
                    pictureP.Click += categoryPictureBox_Click;
                    pictureP.MouseEnter += categoryPictureBox_MouseEnter;
                    pictureP.MouseLeave += categoryPictureBox_MouseLeave;

                    AimTextbox textBoxP = new AimTextbox
                    {
                        Name = item.id + "Txt",
                        Size = new System.Drawing.Size(100, 20),
                        Location = new Point(10, 105),
                        BorderStyle = BorderStyle.None,
                        TextAlign = HorizontalAlignment.Center,
                        Cursor = Cursors.Hand,
                    };

                    // Each category text box gets its own tooltip holding the full name, disposed
                    // together with the box.
                    CategoryTxtWithTip(textBoxP, item.name);
                    textBoxP.Click += categoryTextBox_Click;

                    // Each category tile gets its own ToolTip instance rather than using the
                    // designer's picTip; it is disposed with the tile.
                    ToolTip tileTip = new ToolTip();
                    tileTip.SetToolTip(pictureP, item.name);
                    tempPanelP.Disposed += (s, e) => tileTip.Dispose();

                    tempPanelP.Controls.Add(pictureP);
                    tempPanelP.Controls.Add(textBoxP);
                    flowLayoutPanelP.Controls.Add(tempPanelP);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(this.GetType().Name, "加载分类报错：" + ex.Message, ex, LogType.Error);
            }

            return flowLayoutPanelP;
        }
        /// <summary>
        /// 分类单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void categoryTextBox_Click(object sender, EventArgs e)
        {
            AimTextbox textBoxP = (AimTextbox)sender;
            // The id is recovered by removing the "Txt" suffix added in LoadCategories; Text holds
            // the possibly shortened name.
            string id = textBoxP.Name.Substring(0, textBoxP.Name.Length - 3);
            CategoryJump(id, textBoxP.Text);
        }
        /// <summary>
        /// 分类图片单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void categoryPictureBox_Click(object sender, EventArgs e)
        {
            PictureBox pictureP = (PictureBox)sender;
            // Name holds the category id and Text holds the name, as set in LoadCategories.
            CategoryJump(pictureP.Name, pictureP.Text);
        }

        /// <summary>
        /// Moves the tree to the category with the given id and runs the selection handler
        /// explicitly, which updates the trail and reloads the right side. An id not found in the
        /// tree falls back to TopNode, the first node visible at the top of the tree.
        /// </summary>
        public void CategoryJump(string categoryId, string categoryTxt)
        {
            // menuTree_AfterSelect restyles only the new node's siblings, so the old highlight is
            // cleared here. This throws if nothing is selected yet.
            menuTree.SelectedNode.BackColor = Color.Empty;
            menuTree.SelectedNode.ForeColor = Color.Black;
            TreeNode node = null;
            GetNode(categoryId, menuTree.Nodes, out node);
            if (node != null)
            {
                menuTree.SelectedNode = node;
                menuTree_AfterSelect(menuTree, new TreeViewEventArgs(menuTree.SelectedNode));
            }
            else
            {
                menuTree.SelectedNode = menuTree.TopNode;
                menuTree_AfterSelect(menuTree, new TreeViewEventArgs(menuTree.SelectedNode));
            }
            menuTree.Focus();
        }
        /// <summary>
        /// 分类鼠标悬浮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void categoryPictureBox_MouseEnter(object sender, EventArgs e)
        {
            PictureBox pictureP = (PictureBox)sender;
            //显示边框
            pictureP.BorderStyle = BorderStyle.FixedSingle;
            //设置手型鼠标
            pictureP.Cursor = Cursors.Hand;
        }
        /// <summary>
        /// 鼠标离开事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void categoryPictureBox_MouseLeave(object sender, EventArgs e)
        {
            PictureBox pictureP = (PictureBox)sender;
            //不显示边框
            pictureP.BorderStyle = BorderStyle.None;
        }

        public void CategoryTxtWithTip(TextBox textBox, string value)
        {
            textBox.Text = value;
            if (value.Length > 7)
            {
                textBox.Text = textBox.Text.Substring(0, 7) + "...";
            }
            // A new ToolTip is created for each box and disposed with it; the designer's
            // categoryNameTip is not used here.
            ToolTip categoryTip = new ToolTip();
            categoryTip.SetToolTip(textBox, value);
            textBox.Disposed += (s, e) => categoryTip.Dispose();
        }

        /// <summary>
        /// Passing false adds nothing. The placement uses rightPanel's width at call time: for a
        /// width of 410, the label starts at x 135 and the image at x 155. Anchoring to Top only
        /// keeps both roughly centred when the panel is resized.
        /// </summary>
        public void SetDefaultImg(bool isShow)
        {
            if (isShow)
            {
                Label label1 = new Label
                {
                    AutoSize = true,
                    Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134))),
                    ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(23)))), ((int)(((byte)(31))))),
                    Location = new Point(rightPanel.Width / 2 - 70, 220),
                    Name = "label1",
                    Size = new Size(161, 17),
                    Text = "该目录下暂无产品，待补充~",
                    Anchor = (AnchorStyles.Top)
                };

                Panel panel1 = new Panel
                {
                    BackgroundImage = global::sw_fa_prod_selector_online.UI.Properties.Resources.empty_03,
                    Location = new Point(rightPanel.Width / 2 - 50, 100),
                    Name = "panel1",
                    Size = new Size(120, 120),
                    Anchor = (AnchorStyles.Top)
                };

                rightPanel.Controls.Add(label1);
                rightPanel.Controls.Add(panel1);
            }
        }
    }
}
