/*
 * Signed request for update packages, filtered by an integer type, a merchant id and a brand label
 * id.
 */
using sw_fa_prod_selector_online.Model.Enumable;

namespace sw_fa_prod_selector_online.Model.APIReq
{
    /// <summary>
    /// 获取更新包请求参数
    /// </summary>
    public class QueryUpdatePackageListReq : SignReq
    {
        public int type { get; set; }

        public string merchantId { get; set; }
        /// <summary>
        /// 品牌ID
        /// </summary>
        public string labelId { get; set; }
    }
}
