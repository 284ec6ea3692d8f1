namespace sw_fa_prod_selector_online.Model.APIReq
{
    /// <summary>
    /// Paged search of favourites.
    /// </summary>
    public class GetCollectReq : SignReq
    {
        /// <summary>
        ///关键字搜索
        /// </summary>
        public string keyword { set; get; }

        /// <summary>
        ///页面
        /// </summary>
        public int pageNum { set; get; }
        /// <summary>
        /// 页数
        /// </summary>
        public int pageSize { set; get; }
        /// <summary>
        /// 来源
        /// </summary>
        public int systemSource { get; set; }

        /// <summary>
        /// Scopes the search to one merchant.
        /// </summary>
        public string merchantId { set; get; }
    }
}
