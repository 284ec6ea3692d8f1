namespace sw_fa_prod_selector_online.Model.APIReq
{
    /// <summary>
    /// Request to open the shop link with the chosen attributes and the record id.
    /// </summary>
    public class GoShoppingReq : SignReq
    {
        /// <summary>
        ///  商家ID
        /// </summary>
        public string merchantId { set; get; }
        /// <summary>
        /// 外部链接
        /// </summary>
        public string externalLink { set; get; }
        /// <summary>
        /// 系列ID
        /// </summary>
        public string productId { set; get; }

        /// <summary>
        /// 编码模式
        /// </summary>
        public string pattern { set; get; }

        /// <summary>
        /// 编码名称
        /// </summary>
        public string codeName { set; get; }

        /// <summary>
        /// 产品版本ID
        /// </summary>
        public string swVersionId { set; get; }

        /// <summary>
        /// One entry per chosen attribute.
        /// </summary>
        public AttributeSelectorList[] attributeSelectorList { set; get; }

        /// <summary>
        /// 记录ID
        /// </summary>
        public string recordId { set; get; }
    }

    /// <summary>
    /// Pair of attribute id and chosen value.
    /// </summary>
    public class AttributeSelectorList
    {
        public string attributeId { set; get; }
        public string value { set; get; }
    }
}
