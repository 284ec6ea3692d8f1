namespace sw_fa_prod_selector_online.Model.APIRes
{
    /// <summary>
    /// 类别响应模型
    /// </summary>
    public class CategoryRes
    {
        /// <summary>
        /// 类别ID
        /// </summary>
        public string id { set; get; }
        /// <summary>
        /// 父类
        /// </summary>
        public string pid { set; get; }
        /// <summary>
        /// 品牌ID
        /// </summary>
        public string brandId { set; get; }
        /// <summary>
        /// 产品名
        /// </summary>
        public string name { set; get; }
        /// <summary>
        /// 排序
        /// </summary>
        public int sort { set; get; }
        /// <summary>
        /// 子类
        /// </summary>
        public string children { set; get; }
        /// <summary>
        /// 产品数量
        /// </summary>
        public string productSize { set; get; }
        /// <summary>
        /// Image path of the category, as sent by the server.
        /// </summary>
        public string imagePath { get; set; }
    }
}
