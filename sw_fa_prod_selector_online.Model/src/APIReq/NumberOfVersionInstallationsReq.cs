/*
 * Signed request that carries a merchant id, an id and an apply id.
 */
namespace sw_fa_prod_selector_online.Model.APIReq
{
    public class NumberOfVersionInstallationsReq : SignReq
    {
        public string merchantId { set; get; }
        public string id { set; get; }
        public string applyId { set; get; }
    }
}
