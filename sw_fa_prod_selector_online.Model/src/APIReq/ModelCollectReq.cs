/*
 * Signed request that identifies one selection by product id, code name, full model string and
 * code pattern id. The same request is used both to collect and to uncollect.
 */
namespace sw_fa_prod_selector_online.Model.APIReq
{
    /// <summary>
    /// 选型库收藏/取消
    /// </summary>
    public class ModelCollectReq : SignReq
    {
        public string productId { set; get; }
        public string codeName { set; get; } 
        /// <summary>
        /// 选型信息
        /// </summary>
        public string fullModel { get; set; }
  
        public string productCodeModelPatternId { set; get; }
    }
}
