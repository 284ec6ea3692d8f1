/*
 * Signed request that names one collect record by its id for removal.
 */
namespace sw_fa_prod_selector_online.Model.APIReq
{
    /// <summary>
    /// 取消收藏
    /// </summary>
    public class ModelCollectDeleteReq : SignReq
    {
        public string id { set; get; }

    }
}
