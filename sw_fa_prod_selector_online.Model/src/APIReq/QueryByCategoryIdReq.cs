namespace sw_fa_prod_selector_online.Model.APIReq
{
    /// <summary>
    /// Paged query of one category under a merchant and brand.
    /// </summary>
    public class QueryByCategoryIdReq : SignReq
    {
        /// <summary>
        /// 商家ID
        /// </summary>
        public string merchantId { set; get; }

        /// <summary>
        /// 品牌ID
        /// </summary>
        public string brandId { set; get; }
        /// <summary>
        /// 类别ID
        /// </summary>

        public string categoryId { set; get; }

        /// <summary>
        ///页面
        /// </summary>
        public int pageNum { set; get; }
        /// <summary>
        /// 页数
        /// </summary>
        public int pageSize { set; get; }
    }
}
