namespace sw_fa_prod_selector_online.Model.APIReq
{
    /// <summary>
    /// 获取插件发版记录请求
    /// 带应用ID版本发版记录查询
    /// </summary>
    public class SWPublishRecordReq : SignReq
    {
        /// <summary>
        /// Merchant whose release records are asked for.
        /// </summary>
        public string merchantId { set; get; }

        /// <summary>
        /// 可为null
        /// </summary>
        public string applyId { set; get; }
    }
}
