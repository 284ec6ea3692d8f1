namespace sw_fa_prod_selector_online.Model.APIRes
{
    /// <summary>
    /// One search hit; the hit fields let a favourite be saved straight from the result.
    /// </summary>
    public class SearchProductRes
    {
        /// <summary>
        /// 系列ID
        /// </summary>
        public string productId { set; get; }
        /// <summary>
        /// 系列名
        /// </summary>
        public string name { set; get; }
        /// <summary>
        /// 产品Logo
        /// </summary>
        public string productImage { set; get; }
        /// <summary>
        /// 产品描述
        /// </summary>
        public string description { set; get; }
        /// <summary>
        /// 品牌ID
        /// </summary>
        public string brandId { set; get; }
        /// <summary>
        /// 品牌名称
        /// </summary>
        public string brandName { set; get; }
        /// <summary>
        /// 品牌Logo
        /// </summary>
        public string brandLogo { set; get; }

        /// <summary>
        /// 外部链接
        /// </summary>
        public string externalLink { set; get; }

        /// <summary>
        /// 是否有三维图片，1是0否
        /// </summary>
        public string previewModelPath { set; get; }

        /// <summary>
        /// 选择器编码名，用于收藏选择记录
        /// </summary>
        public string hitCodeName { set; get; }
        /// <summary>
        /// 选择选择记录器编码值，用于收藏选择记录
        /// </summary>
        public string hitSelectedRecord { set; get; }
    }
}
