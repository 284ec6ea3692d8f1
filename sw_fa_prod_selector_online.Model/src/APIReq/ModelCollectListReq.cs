/*
 * Signed, paged query for a merchant's collected selection records, using integer page number and
 * page size.
 */
namespace sw_fa_prod_selector_online.Model.APIReq
{
    /// <summary>
    /// 获取选型库收藏接口
    /// </summary>
    public class ModelCollectListReq : SignReq
    {
        public string merchantId { get; set; }
        public int pageNum { set; get; }
        public int pageSize { set; get; }
    }
}
