namespace sw_fa_prod_selector_online.Model.APIReq
{
    /// <summary>
    /// 获取品牌
    /// </summary>
    public class GetCategorysReq : SignReq
    {
        /// <summary>
        /// 商家ID
        /// </summary>
        public string merchantId { set; get; }
    }
}
