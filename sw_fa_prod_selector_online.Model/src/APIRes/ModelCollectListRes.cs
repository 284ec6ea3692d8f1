namespace sw_fa_prod_selector_online.Model.APIRes
{
    /// <summary>
    /// One saved selection in the favourites list.
    /// </summary>
    public class ModelCollectListRes
    {
        /// <summary>
        /// 记录ID
        /// </summary>
        public string id { set; get; }
        /// <summary>
        /// 选型类型
        /// </summary>
        public string fullModel { get; set; }
        /// <summary>
        /// 收藏时间
        /// </summary>
        public string createTime { get; set; }
        /// <summary>
        /// 系列ID
        /// </summary>
        public string productId { set; get; }
        /// <summary>
        /// 系列名称
        /// </summary>
        public string productName { get; set; }
        /// <summary>
        /// 编码名称
        /// </summary>
        public string codeName { get; set; }

        /// <summary>
        /// 系列Logo
        /// </summary>
        public string productLogo { get; set; }

        /// <summary>
        /// 编码Id
        /// </summary>
        public string productCodeModelPatternId { get; set; }
    }
}
