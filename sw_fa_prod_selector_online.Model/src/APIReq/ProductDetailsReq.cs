namespace sw_fa_prod_selector_online.Model.APIReq
{
    /// <summary>
    /// 品牌商描述信息
    /// </summary>
    public class ProductDetailsReq : SignReq
    {
        /// <summary>
        /// 产品ID
        /// </summary>
        public string productId { set; get; }

    }
}
