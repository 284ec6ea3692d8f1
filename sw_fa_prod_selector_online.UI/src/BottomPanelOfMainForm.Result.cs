/*
 * Shows one product and narrows its order code as the user picks attribute values. InitResult
 * builds the controls and starts LoadProductAsync, which fills productInfo and the shared
 * Cache.ProductSelectionRes, seeds choices from a searched code and runs Analy. Each control event
 * goes through Choose, which updates choices or inputs and re-runs Analy or ShowCode.
 * BindAttributes sets _binding so that rebuilding the controls does not feed values back into
 * Choose. ShowCode builds fullModel once exactly one pattern is left and starts one CountAsync per
 * new code, and the buy, favourite and 3D-model actions all work from that code and patterns[0].
 */
using AlnoTo;
using Auto3dBuilderServer.tools;
using Newtonsoft.Json;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using sw_fa_prod_selector_online.BLL.Builder;
using sw_fa_prod_selector_online.Common.Extend;
using sw_fa_prod_selector_online.Model;
using sw_fa_prod_selector_online.Model.APIReq;
using sw_fa_prod_selector_online.Model.APIRes;
using sw_fa_prod_selector_online.Model.Builder;
using sw_fa_prod_selector_online.Model.Business;
using sw_fa_prod_selector_online.Model.Enumable;
using sw_fa_prod_selector_online.Model.Selector;
using sw_fa_prod_selector_online.UI.Component;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace sw_fa_prod_selector_online.UI.Forms
{
    /// <summary>
    /// 产品详情: the product's information, its attributes narrowed by each choice down to one order code, and
    /// what is done with that code (favourite, buy, 3D model).
    /// </summary>
    public partial class BottomPanelOfMainForm
    {
        private static readonly ProgramPathHelper _programPathHelper = new ProgramPathHelper();
        /// <summary>
        /// Model-cache records keyed by the builder's request key, so that BuildModelAsync can
        /// reuse a model built before for the same request.
        /// </summary>
        private readonly BuModelCacheBLL _buModelCacheBLL = new BuModelCacheBLL();
        public ProductInfoRes productInfo;
        /// <summary>
        /// Chosen values by attribute mark; they narrow the code patterns.
        /// </summary>
        public readonly Dictionary<string, string> choices = new Dictionary<string, string>();
        /// <summary>
        /// Typed values of input attributes; they are part of the order but narrow nothing.
        /// </summary>
        public readonly Dictionary<string, string> inputs = new Dictionary<string, string>();
        /// <summary>
        /// The attributes and code patterns left by the last Analy. fullModel is only non-empty
        /// when patterns holds exactly one entry, which is why the actions guarded by fullModel can
        /// read patterns[0].
        /// </summary>
        public List<SeProductCodeAttributeBM> attributes = new List<SeProductCodeAttributeBM>();
        public List<CodePatterLineVO> patterns = new List<CodePatterLineVO>();
        /// <summary>
        /// 订货型号: set once a single code pattern is left and each of its attributes has a value.
        /// </summary>
        public string fullModel = string.Empty;
        /// <summary>
        /// The count of the last finished choice (CountSelectedRecordAsync); done at once when there is none.
        /// </summary>
        public Task Counting = Task.FromResult(0);
        /// <summary>
        /// Set from the counting reply and sent with the purchase. It keeps its previous value when
        /// the reply is not a success.
        /// </summary>
        private string _recordId = string.Empty;
        /// <summary>
        /// The last code handed to CountAsync. ShowCode runs after every choice and input, and this
        /// stops the same finished code from being counted again.
        /// </summary>
        private string _countedModel;
        /// <summary>
        /// True while BindAttributes rebuilds the controls. Setting SelectedItem or Text then fires
        /// the change events, and Choose ignores them while this is set.
        /// </summary>
        private bool _binding;
        private Label nameLbl, descriptionLbl, codeLbl;
        public Label msgLbl;
        private FlowLayoutPanel attributePanel;
        private Button collectProductBtn, collectModelBtn, buyBtn, modelBtn;

        private void InitResult()
        {
            var topPanel = new Panel { Dock = DockStyle.Top, Height = 140 };
            var backBtn = new Button { Name = "backBtn", Text = "< 返回", Location = new Point(10, 6), Size = new Size(80, 28) };
            backBtn.Click += backBtn_Click;
            collectProductBtn = new Button { Name = "collectProductBtn", Text = "收藏产品", Location = new Point(430, 6), Size = new Size(100, 28) };
            collectProductBtn.Click += collectProductBtn_Click;
            var picture = new PictureBox { Name = "productPic", Location = new Point(10, 40), Size = new Size(90, 90), SizeMode = PictureBoxSizeMode.Zoom, BackgroundImage = global::sw_fa_prod_selector_online.UI.Properties.Resources.empty_03, BackgroundImageLayout = ImageLayout.Zoom };
            nameLbl = new Label { Name = "nameLbl", Location = new Point(110, 40), Size = new Size(420, 24), Font = new Font(Font.FontFamily, 11F, FontStyle.Bold) };
            descriptionLbl = new Label { Name = "descriptionLbl", Location = new Point(110, 66), Size = new Size(420, 64) };
            topPanel.Controls.AddRange(new Control[] { backBtn, collectProductBtn, picture, nameLbl, descriptionLbl });

            var bottomPanel = new Panel { Dock = DockStyle.Bottom, Height = 110 };
            codeLbl = new Label { Name = "codeLbl", Location = new Point(10, 5), Size = new Size(520, 22), Font = new Font(Font.FontFamily, 10F, FontStyle.Bold), ForeColor = Color.FromArgb(0, 120, 215) };
            msgLbl = new Label { Name = "msgLbl", Location = new Point(10, 28), Size = new Size(520, 36), ForeColor = Color.Firebrick };
            collectModelBtn = new Button { Name = "collectModelBtn", Text = "收藏型号", Location = new Point(150, 70), Size = new Size(120, 28), Enabled = false };
            collectModelBtn.Click += collectModelBtn_Click;
            buyBtn = new Button { Name = "buyBtn", Text = "购买", Location = new Point(280, 70), Size = new Size(120, 28), Enabled = false };
            buyBtn.Click += buyBtn_Click;
            modelBtn = new Button { Name = "modelBtn", Text = "3D模型", Location = new Point(410, 70), Size = new Size(120, 28), Enabled = false };
            modelBtn.Click += modelBtn_Click;
            bottomPanel.Controls.AddRange(new Control[] { codeLbl, msgLbl, collectModelBtn, buyBtn, modelBtn });

            attributePanel = new FlowLayoutPanel { Name = "attributePanel", Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection.TopDown, WrapContents = false, BorderStyle = BorderStyle.FixedSingle };
            // The Fill panel is added first. WinForms docks controls from the back of the z-order,
            // so the top and bottom panels added after it claim their edges, and the attribute
            // list gets the space between them.
            Controls.Add(attributePanel);
            Controls.Add(bottomPanel);
            Controls.Add(topPanel);
            // Loading runs without blocking the thread building the form, and its task is kept in
            // Loading.
            Loading = LoadProductAsync(picture);
        }

        private async Task LoadProductAsync(PictureBox picture)
        {
            try
            {
                // The info and selection requests are independent. A failed info request leaves
                // productInfo null, which is caught just below.
                var infoRes = await APIHelper.GetProductInfoAsync(_productId);
                if (infoRes != null && infoRes.success && infoRes.data != null)
                    productInfo = JsonConvert.DeserializeObject<ProductInfoRes>(infoRes.data.ToString());
                var selectionRes = await APIHelper.GetProductSelectionAsync(_productId);
                // On a failed request this is set to null rather than left holding another
                // product's data, and Choose does nothing while it is null.
                Cache.ProductSelectionRes = selectionRes != null && selectionRes.success && selectionRes.data != null ? JsonConvert.DeserializeObject<ProductSelectionRes>(selectionRes.data.ToString()) : null;
                if (productInfo == null)
                {
                    nameLbl.Text = "产品信息加载失败";
                    return;
                }
                nameLbl.Text = productInfo.name;
                descriptionLbl.Text = (string.IsNullOrWhiteSpace(productInfo.brandName) ? string.Empty : productInfo.brandName + "\r\n") + productInfo.description;
                // LoadAsync fetches the logo in the background, with the empty image as the
                // background until it arrives.
                if (!string.IsNullOrWhiteSpace(productInfo.productLogo)) picture.LoadAsync(productInfo.productLogo);
                ShowCollected();
                // Without patterns or attributes Analy never runs, so patterns stays empty and the
                // action buttons keep their initial disabled state.
                if (Cache.ProductSelectionRes?.codePatterLineVOList == null || Cache.ProductSelectionRes.codePatterLineVOList.Length == 0 || Cache.ProductSelectionRes.productCodeAttributeList == null)
                {
                    codeLbl.Text = "该产品暂无选型数据";
                    return;
                }
                // The searched code has to be read into choices before the first Analy, so that
                // the first narrowing and binding already reflect it.
                ApplySearchData();
                Analy();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType().Name, "加载产品报错：" + ex.Message, ex, LogType.Error);
            }
        }

        /// <summary>
        /// An order code found by the search (or kept as a favourite) is read back into its attribute values:
        /// the searched code is matched against the model pattern of each code pattern of that code name.
        /// </summary>
        private void ApplySearchData()
        {
            // Nothing to apply unless a search supplied both a code name and a full code.
            if (string.IsNullOrWhiteSpace(_searchData?.codeName) || string.IsNullOrWhiteSpace(_searchData.fullPattern)) return;
            foreach (var pattern in Cache.ProductSelectionRes.codePatterLineVOList.Where(x => x.codeName == _searchData.codeName && !string.IsNullOrEmpty(x.modelPattern)))
            {
                var marks = new List<string>();
                // Regex.Escape escapes "{" but not "}", so each placeholder appears as "\{mark}"
                // and is swapped for a capture group, with marks recording the group order. For
                // example, "MS-{a}-{b}", where a is single with options 10 and 12 and b is a
                // range, becomes ^MS-(12|10)-(\d+(?:\.\d+)?)$.
                var regex = "^" + Regex.Replace(Regex.Escape(pattern.modelPattern), @"\\\{(\w+)}", m =>
                {
                    marks.Add(m.Groups[1].Value);
                    var value = pattern.attributeValueList?.FirstOrDefault(x => x.attributeMark == m.Groups[1].Value)?.value;
                    var attribute = Cache.ProductSelectionRes.productCodeAttributeList.FirstOrDefault(x => x.attributeMark == m.Groups[1].Value);
                    switch (attribute == null ? AttributeValueType.No : (AttributeValueType)Convert.ToInt32(attribute.type))
                    {
                        case AttributeValueType.Single:
                            // Options are taken from this pattern's value for the mark, longest
                            // first, so that of 1 and 12 the code "12" is read as 12 rather than
                            // 1.
                            var options = AttributeValueHelper.GetSingleVals(value).Where(x => !string.IsNullOrWhiteSpace(x)).OrderByDescending(x => x.Length).Select(Regex.Escape);
                            return "(" + string.Join("|", options) + ")";
                        case AttributeValueType.Range:
                            return @"(\d+(?:\.\d+)?)";
                        default:
                            // Other types match lazily. The ^ and $ anchors still force the whole
                            // code to be consumed.
                            return "(.*?)";
                    }
                }) + "$";
                var match = Regex.Match(_searchData.fullPattern, regex);
                if (!match.Success) continue;
                // Group i+1 belongs to marks[i]. Blank captures are skipped, and a mark that
                // appears twice keeps its last capture.
                for (int i = 0; i < marks.Count; i++)
                    if (!string.IsNullOrWhiteSpace(match.Groups[i + 1].Value)) choices[marks[i]] = match.Groups[i + 1].Value;
                // The first pattern whose read values still leave a code pattern wins. Otherwise
                // its values are dropped and the next pattern is tried from empty choices.
                if (AttributeValueHelper.AnalyData(choices).Item2.Count > 0) return;
                choices.Clear();
            }
        }

        /// <summary>
        /// 筛选: the attributes and code patterns left by the chosen values.
        /// </summary>
        private void Analy()
        {
            // AnalyData returns the attributes and code patterns still compatible with the current
            // choices. Inputs take no part in it.
            var (seProductCodeAttributes, codePatterLineVOs) = AttributeValueHelper.AnalyData(choices);
            attributes = seProductCodeAttributes;
            patterns = codePatterLineVOs;
            BindAttributes();
            ShowCode();
        }

        /// <summary>
        /// 选择属性值: a value that leaves no code pattern is refused; a blank value clears the choice.
        /// </summary>
        public void Choose(string attributeMark, string value)
        {
            // Return as soon as possible during rebinding or when there is no selection data,
            // because the change events fire then too.
            if (_binding || Cache.ProductSelectionRes == null) return;
            var attribute = Cache.ProductSelectionRes.productCodeAttributeList.FirstOrDefault(x => x.attributeMark == attributeMark);
            if (attribute == null) return;
            var name = attribute.displayName ?? attribute.name;
            value = value?.Trim();
            msgLbl.Text = string.Empty;
            // Typed values only change the code text. Running Analy here would rebuild the rows
            // and replace the text box still being typed in.
            if ((AttributeValueType)Convert.ToInt32(attribute.type) == AttributeValueType.InputBox)
            {
                if (string.IsNullOrEmpty(value)) inputs.Remove(attributeMark); else inputs[attributeMark] = value;
                ShowCode();
                return;
            }
            // The previous value is kept so that a refused choice can be rolled back.
            choices.TryGetValue(attributeMark, out string oldValue);
            if (string.IsNullOrEmpty(value))
            {
                choices.Remove(attributeMark);
            }
            else
            {
                // A range value must parse as a number in the current culture, and a refused value
                // leaves choices untouched.
                if ((AttributeValueType)Convert.ToInt32(attribute.type) == AttributeValueType.Range && !double.TryParse(value, out _))
                {
                    msgLbl.Text = $"{name}：请输入数值";
                    return;
                }
                choices[attributeMark] = value;
                // The value is tried and then undone if it leaves no pattern. For example, if only
                // length 10 and 12 patterns remain, choosing 20 restores the old length, or
                // removes the choice when there was none.
                if (AttributeValueHelper.AnalyData(choices).Item2.Count == 0)
                {
                    if (oldValue == null) choices.Remove(attributeMark); else choices[attributeMark] = oldValue;
                    msgLbl.Text = $"{name}={value}：没有符合的型号";
                }
            }
            // Analy also runs after a refusal, so the rebuilt controls show the kept value instead
            // of the refused one.
            Analy();
        }

        private void BindAttributes()
        {
            _binding = true;
            attributePanel.SuspendLayout();
            attributePanel.Controls.Clear();
            // Attributes with isShow "0" get no row but still take part in narrowing and ValueOf.
            foreach (var attribute in attributes.Where(x => x.isShow != "0").OrderBy(x => x.sort))
            {
                var row = new Panel { Size = new Size(510, 34) };
                row.Controls.Add(new Label { Location = new Point(5, 8), Size = new Size(150, 20), Text = (attribute.displayName ?? attribute.name) + (string.IsNullOrWhiteSpace(attribute.unit) ? string.Empty : $"({attribute.unit})") });
                var type = (AttributeValueType)Convert.ToInt32(attribute.type);
                var mark = attribute.attributeMark;
                choices.TryGetValue(mark, out string chosen);
                if (type == AttributeValueType.Range || type == AttributeValueType.InputBox)
                {
                    var textBox = new TextBox { Name = "attr_" + mark, Location = new Point(160, 5), Width = 150 };
                    // A range box shows its chosen value and an input box shows its typed value.
                    textBox.Text = type == AttributeValueType.Range ? chosen : (inputs.TryGetValue(mark, out string typed) ? typed : string.Empty);
                    if (type == AttributeValueType.Range)
                    {
                        // A range value is committed on Enter or on leaving the box. chosen is
                        // captured at binding, so leaving without an edit does not call Choose.
                        textBox.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) Choose(mark, textBox.Text); };
                        textBox.Leave += (s, e) => { if (textBox.Text != (chosen ?? string.Empty)) Choose(mark, textBox.Text); };
                    }
                    else
                    {
                        // An input box is committed on every keystroke, since Choose only stores
                        // it and refreshes the code.
                        textBox.TextChanged += (s, e) => Choose(mark, textBox.Text);
                    }
                    row.Controls.Add(textBox);
                    // The hint beside the box is ValStr for a range and the remarks for an input.
                    var tip = type == AttributeValueType.Range ? attribute.AttributeValueModel?.ValStr : attribute.remarks;
                    row.Controls.Add(new Label { Location = new Point(320, 8), Size = new Size(185, 20), ForeColor = Color.Gray, Text = tip });
                }
                else
                {
                    var comboBox = new ComboBox { Name = "attr_" + mark, Location = new Point(160, 5), Width = 250, DropDownStyle = ComboBoxStyle.DropDownList };
                    // The blank first item lets the user clear a choice, because Choose removes a
                    // mark given an empty value.
                    comboBox.Items.Add(string.Empty);
                    // Single attributes list SingleSelectVals. Every other combo type lists
                    // SingleStrSelectVals.
                    var options = type == AttributeValueType.Single ? attribute.AttributeValueModel?.SingleSelectVals.Select(x => x.SingleSelectVal) : attribute.AttributeValueModel?.SingleStrSelectVals;
                    foreach (var option in (options ?? new List<string>()).Where(x => !string.IsNullOrWhiteSpace(x)))
                        comboBox.Items.Add(option);
                    // Setting the selection fires SelectedIndexChanged, which Choose ignores while
                    // _binding is true.
                    comboBox.SelectedItem = chosen ?? string.Empty;
                    comboBox.SelectedIndexChanged += (s, e) => Choose(mark, comboBox.SelectedItem?.ToString());
                    row.Controls.Add(comboBox);
                }
                attributePanel.Controls.Add(row);
            }
            attributePanel.ResumeLayout();
            _binding = false;
        }

        /// <summary>
        /// The value an attribute has for the order code: chosen, typed, or the only one left.
        /// </summary>
        private string ValueOf(string mark)
        {
            // A chosen value comes first, then a typed one.
            if (choices.TryGetValue(mark, out string value) || inputs.TryGetValue(mark, out value)) return value;
            var model = attributes.FirstOrDefault(x => x.attributeMark == mark)?.AttributeValueModel;
            // Otherwise a value is implied when exactly one non-blank option is left across both
            // lists. For example, if narrowing leaves only diameter 8, "{dia}" is filled with 8
            // without being picked.
            var left = model?.SingleSelectVals.Select(x => x.SingleSelectVal).Concat(model.SingleStrSelectVals).Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
            return left?.Count == 1 ? left[0] : null;
        }

        private void ShowCode()
        {
            // The code is cleared first so that a code from an earlier state never outlives a
            // change.
            fullModel = string.Empty;
            if (patterns.Count == 1)
            {
                var missing = new List<string>();
                // Every {mark} is replaced by its ValueOf. With "MS-{a}-{b}", a=12 and b
                // unresolved, the result is "MS-12-", b's display name goes into missing, and
                // fullModel stays empty.
                var code = Regex.Replace(patterns[0].modelPattern ?? patterns[0].codeName, @"\{(\w+)\}", m =>
                {
                    var value = ValueOf(m.Groups[1].Value);
                    if (value == null)
                    {
                        var attribute = Cache.ProductSelectionRes.productCodeAttributeList.FirstOrDefault(x => x.attributeMark == m.Groups[1].Value);
                        missing.Add(attribute?.displayName ?? m.Groups[1].Value);
                    }
                    return value ?? string.Empty;
                });
                if (missing.Count == 0) fullModel = code;
                codeLbl.Text = missing.Count == 0 ? "订货型号：" + fullModel : "请选择：" + string.Join("、", missing);
            }
            else
            {
                codeLbl.Text = patterns.Count == 0 ? "没有符合的型号" : $"符合的型号规则：{patterns.Count} 个，请继续选择";
            }
            // The favourite, buy and 3D buttons work only with a complete code.
            collectModelBtn.Enabled = buyBtn.Enabled = modelBtn.Enabled = fullModel != string.Empty;
            // Each distinct finished code is counted once, and Counting holds that count so the
            // purchase can wait for it.
            if (fullModel != string.Empty && fullModel != _countedModel)
            {
                _countedModel = fullModel;
                Counting = CountAsync(fullModel);
            }
        }

        /// <summary>
        /// 选型统计: each finished choice is counted once; the record id goes along with a purchase.
        /// </summary>
        private async Task CountAsync(string model)
        {
            // The pattern is read before the first await, while ShowCode's single pattern is
            // certainly still in place.
            var pattern = patterns[0];
            // Only the reading of the reply is inside the try, so a failed request ends up in
            // Counting.
            var strRes = await APIHelper.CountSelectedRecordAsync(Cache.MerchantId, model, _productId, pattern.modelPattern, JsonConvert.SerializeObject(Values()), Cache.PublishRecord?.Id, pattern.codeName);
            try
            {
                var resDatas = JsonConvert.DeserializeObject<ResDatas>(strRes);
                // The reply's data is the record id sent later with the purchase.
                if (resDatas != null && resDatas.success) _recordId = resDatas.data?.ToString();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType().Name, "选型统计：" + ex.Message, ex, LogType.Error);
            }
        }

        /// <summary>
        /// Every attribute value of the order by attribute mark: chosen, typed and the only ones left.
        /// </summary>
        private Dictionary<string, string> Values()
        {
            // Marks come from the product's full attribute list. ValueOf's single-remaining check
            // looks only at the narrowed attributes, so other marks count only when chosen or
            // typed.
            return Cache.ProductSelectionRes.productCodeAttributeList.Select(x => x.attributeMark).Distinct().Where(x => ValueOf(x) != null).ToDictionary(x => x, ValueOf);
        }

        private void backBtn_Click(object sender, EventArgs e)
        {
            var last = GlobalNavigationBar.NavigationBars.LastOrDefault();
            // If the trail's last step is a product page, it returns to the product-type panel,
            // otherwise to the model-type panel.
            MainForm.mainForm.GetBottomPanelOfMainForm(last != null && last.BarType == BarType.Product ? BottomPanelOfMainFormType.ProdType : BottomPanelOfMainFormType.ModelType, string.Empty);
        }

        #region 收藏
        private static bool SignedIn()
        {
            // When not logged in, it switches the panel to the login form and reports false, so
            // the caller stops.
            if (Cache.Login && !string.IsNullOrWhiteSpace(Cache.Token)) return true;
            MainForm.mainForm.GetBottomPanelOfMainForm(BottomPanelOfMainFormType.Login, string.Empty);
            return false;
        }

        private bool Collected()
        {
            // The product counts as a favourite through the flag loaded with the page or through
            // the cached favourites list.
            return productInfo?.haveCollect == "1" || Cache.productCollectRes?.Any(x => x.productId == _productId) == true;
        }

        private void ShowCollected()
        {
            collectProductBtn.Text = Collected() ? "取消收藏" : "收藏产品";
        }

        private async void collectProductBtn_Click(object sender, EventArgs e)
        {
            if (!SignedIn()) return;
            // The same button toggles, cancelling when the product is already a favourite.
            var resDatas = await APIHelper.CollectAsync(Collected() ? CollectStatus.CancelCollect : CollectStatus.Collect, _productId);
            if (resDatas == null || !resDatas.success)
            {
                // A failed reply is passed to CheckToken, and a missing reply only shows the
                // message.
                if (resDatas != null) MainForm.mainForm.CheckToken(resDatas);
                msgLbl.Text = "收藏失败：" + resDatas?.msg;
                return;
            }
            // With the page flag cleared, Collected goes only by the favourites list loaded next,
            // so the button text follows the toggle.
            if (productInfo != null) productInfo.haveCollect = null;
            var listRes = await UserCenterForm.LoadCollectsAsync();
            if (listRes != null) MainForm.mainForm.CheckToken(listRes);
            ShowCollected();
        }

        private async void collectModelBtn_Click(object sender, EventArgs e)
        {
            // A model favourite needs a finished code and a login, in that order, so the login
            // panel does not open for an unfinished code.
            if (fullModel == string.Empty || !SignedIn()) return;
            var pattern = patterns[0];
            var resDatas = await APIHelper.ModelCollectAsync(_productId, pattern.codeName, fullModel, pattern.productCodePatternId);
            if (resDatas == null || !resDatas.success)
            {
                if (resDatas != null) MainForm.mainForm.CheckToken(resDatas);
                msgLbl.Text = "收藏失败：" + resDatas?.msg;
                return;
            }
            msgLbl.Text = "已收藏型号：" + fullModel;
        }
        #endregion

        /// <summary>
        /// 购买: the service answers the shop's link for this order code.
        /// </summary>
        private async void buyBtn_Click(object sender, EventArgs e)
        {
            if (fullModel == string.Empty) return;
            // The count for this code is awaited first so that _recordId belongs to it.
            await Counting;
            // Each attribute id is looked up by mark in the same list Values draws its marks from.
            var resDatas = await APIHelper.GoShoppingAsync(new GoShoppingReq
            {
                merchantId = Cache.MerchantId,
                externalLink = productInfo?.externalLink,
                productId = _productId,
                pattern = fullModel,
                codeName = patterns[0].codeName,
                swVersionId = Cache.PublishRecord?.Id,
                attributeSelectorList = Values().Select(x => new AttributeSelectorList { attributeId = Cache.ProductSelectionRes.productCodeAttributeList.First(a => a.attributeMark == x.Key).attributeId, value = x.Value }).ToArray(),
                recordId = _recordId
            });
            // A success without a link is handled as a failure.
            if (resDatas == null || !resDatas.success || string.IsNullOrWhiteSpace(resDatas.data?.ToString()))
            {
                msgLbl.Text = "获取购买链接失败";
                return;
            }
            OpenUrl(resDatas.data.ToString());
        }

        private async void modelBtn_Click(object sender, EventArgs e)
        {
            // The button stays disabled during the build so a second click cannot start a parallel
            // build, and it is re-enabled only if a code is still complete.
            modelBtn.Enabled = false;
            await BuildModelAsync();
            modelBtn.Enabled = fullModel != string.Empty;
        }

        /// <summary>
        /// 3D模型: the build parameters of this order code; a cached model of the same request is reused, else the
        /// source model is downloaded and driven by the builder (rebuildPlug) into the model cache; then the CAD
        /// program opens it.
        /// </summary>
        public async Task<string> BuildModelAsync()
        {
            try
            {
                // It returns null whenever no model was opened and the model path when one was.
                if (fullModel == string.Empty) return null;
                var pattern = patterns[0];
                msgLbl.Text = "正在生成模型...";
                var resDatas = await APIHelper.GetBuilderParamAsync(new PackageBuilderParamReq
                {
                    productId = _productId,
                    productCodePatternId = pattern.productCodePatternId,
                    fullModel = fullModel,
                    modelPattern = pattern.modelPattern,
                    buildParam = new BuilderParamReq
                    {
                        product_code = fullModel,
                        is_download_request = 1,
                        attr_info = Values().Select(x => new AttrInfoReq { name = x.Key, value = x.Value }).ToArray()
                    }
                });
                if (resDatas == null || !resDatas.success || resDatas.data == null)
                {
                    msgLbl.Text = "获取建模参数失败：" + resDatas?.msg;
                    return null;
                }
                // requestKey names both the cache record and the output folder, so the same
                // request maps to the same model.
                var builderParam = JsonConvert.DeserializeObject<PackageBuilderParamRes>(resDatas.data.ToString());
                var programPath = _programPathHelper.GetProgramPath();
                string modelPath;
                var modelCache = _buModelCacheBLL.GetByRequestKey(builderParam.requestKey);
                // A cache record is reused only while its file still exists.
                if (modelCache != null && File.Exists(modelCache.ModelPath))
                {
                    modelPath = modelCache.ModelPath;
                }
                else
                {
                    // The source model is downloaded into the temporary folder under the name the
                    // service gives.
                    var sourcePath = Path.Combine(programPath, ModelFloderType.临时模型文件夹.ToString(), builderParam.fileName);
                    await APIHelper.DownLoadModelAsync(builderParam.ossUrl, sourcePath);
                    // Characters not allowed in Windows file names become "_". For example, the
                    // code "AB/12:3" with a source ".sldprt" gives "AB_12_3.sldprt" in the
                    // requestKey folder.
                    modelPath = Path.Combine(programPath, ModelFloderType.模型缓存文件夹.ToString(), builderParam.requestKey, Regex.Replace(fullModel, @"[\\/:*?""<>|]", "_") + Path.GetExtension(builderParam.fileName));
                    // The requestKey folder is created before the build writes into it.
                    Directory.CreateDirectory(Path.GetDirectoryName(modelPath));
                    var runBuildReq = new RunBuildReq
                    {
                        type = "rebuildPlug",
                        requestType = builderParam.requestType,
                        sourceFilePath = sourcePath,
                        outputPath = modelPath,
                        modelingType = builderParam.modelingType,
                        @params = builderParam.@params
                    };
                    // The build runs on a worker thread so the form stays responsive, and the code
                    // after the await returns to the UI thread to set labels. The result output is
                    // not read.
                    var state = await Task.Run(() => new SwMaster(new CADBuilderConfig(), (SldWorks)MainForm.sldWorks).runBuild(JsonObject.Parse(JsonConvert.SerializeObject(runBuildReq)), out Json result));
                    // A warning counts as success, but only if the output file actually exists.
                    if ((state != ModelBuildResult.Success && state != ModelBuildResult.Warning) || !File.Exists(modelPath))
                    {
                        msgLbl.Text = "生成模型失败：" + state;
                        return null;
                    }
                    // A record whose file had vanished is deleted before the new one is created
                    // for the same request key.
                    if (modelCache != null) _buModelCacheBLL.Delete(modelCache.Id);
                    _buModelCacheBLL.Create(fullModel, builderParam.ossId, modelPath, builderParam.requestKey);
                }
                int errors = 0, warnings = 0;
                // .sldasm files open as assemblies and anything else as a part, without dialogs.
                // errors and warnings are not inspected.
                var doc = MainForm.sldWorks.OpenDoc6(modelPath, Path.GetExtension(modelPath).ToLower() == ".sldasm" ? (int)swDocumentTypes_e.swDocASSEMBLY : (int)swDocumentTypes_e.swDocPART, (int)swOpenDocOptions_e.swOpenDocOptions_Silent, string.Empty, ref errors, ref warnings);
                msgLbl.Text = doc == null ? "打开模型失败：" + modelPath : "已打开模型：" + fullModel;
                return doc == null ? null : modelPath;
            }
            catch (Exception ex)
            {
                // Any failure on the way, including the download, is logged and reported as a
                // failed build.
                LogHelper.WriteLog(GetType().Name, "生成模型报错：" + ex.Message, ex, LogType.Error);
                msgLbl.Text = "生成模型失败";
                return null;
            }
        }
    }
}
