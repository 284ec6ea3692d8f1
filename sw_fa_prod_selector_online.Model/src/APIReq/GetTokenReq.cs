/*
 * Token request holding an app id and auth code; it does not derive from SignReq.
 */
namespace sw_fa_prod_selector_online.Model.APIReq
{
    public class GetTokenReq
    {
        public string appId { set; get; }
        public string authCode { set; get; }
    }
}
