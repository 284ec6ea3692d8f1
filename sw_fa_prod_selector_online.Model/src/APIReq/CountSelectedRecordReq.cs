/*
 * Signed request body for counting how often a selection record is chosen. Beyond the inherited
 * requestId and sign, it carries merchant, model, pattern and value strings, a product id, an
 * integer data source, a version id, a code name and the record id.
 */
namespace sw_fa_prod_selector_online.Model.APIReq
{
    /// <summary>
    /// 统计记录选择次数请求
    /// </summary>
    public class CountSelectedRecordReq : SignReq
    {
        public string merchantId { set; get; }
        public string fullModel { set; get; }
        public string modelPattern { set; get; }
        public string val { set; get; }
        public string productId { set; get; }
        /// <summary>
        /// (数据来源)枚举：UpdateType
        /// </summary>
        public int dataSource { set; get; }
        /// <summary>
        /// 更新包ID
        /// </summary>
        public string versionId { set; get; }
        public string codeName { set; get; }
        /// <summary>
        /// 推荐记录ID
        /// </summary>
        public string recordId { set; get; }
    }
}
