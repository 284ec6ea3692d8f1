/*
 * Signed request that adds only a merchant id to the signature fields.
 */
namespace sw_fa_prod_selector_online.Model.APIReq
{
    public class SWPlugBaseReq : SignReq
    {
        public string merchantId { set; get; }
    }
}
