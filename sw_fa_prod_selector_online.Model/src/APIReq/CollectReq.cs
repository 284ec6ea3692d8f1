namespace sw_fa_prod_selector_online.Model.APIReq
{
    /// <summary>
    /// Favourite request; requestId and sign come from SignReq.
    /// </summary>
    public class CollectReq : SignReq
    {
        /// <summary>
        /// 产品ID
        /// </summary>
        public string productId { set; get; }
        /// <summary>
        /// 编码ID(产品ID、商家登陆获取到的users数组第一项的merchantId、本次请求时间戳三者拼接字符串的BASE64)，经MD5加密返回
        /// </summary>
        public string status { set; get; }
        /// <summary>
        /// 收藏来源0网页端1插件端
        /// </summary>
        public int systemSource { get; set; }
    }
}
