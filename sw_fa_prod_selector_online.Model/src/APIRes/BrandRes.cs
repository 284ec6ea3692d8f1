namespace sw_fa_prod_selector_online.Model.APIRes
{
    /// <summary>
    /// 品牌响应模型
    /// </summary>
    public class BrandRes
    {
        /// <summary>
        /// Both ids are strings and are passed on untouched.
        /// </summary>
        public string id { set; get; }
        public string merchantId { set; get; }
        /// <summary>
        /// 品牌名
        /// </summary>
        public string name { set; get; }
        /// <summary>
        /// 标签
        /// </summary>
        public string label { set; get; }
        /// <summary>
        /// 描述
        /// </summary>
        public string description { set; get; }
        /// <summary>
        /// 排序
        /// </summary>
        public string sort { set; get; }

        /// <summary>
        /// labelList is typed object, so its shape is whatever the server sends.
        /// </summary>
        public string logo { set; get; }
        public object labelList { set; get; }
    }
}
