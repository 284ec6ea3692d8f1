/*
 * Signed search request with a parameter string plus merchant and brand filters. Page number and
 * size are strings here, not ints.
 */
namespace sw_fa_prod_selector_online.Model.APIReq
{
    public class GlobalSearchProductReq : SignReq
    {
        public string paramString { set; get; }
        public string merchantId { set; get; }
        public string brandId { set; get; }
        public string pageNum { set; get; }
        public string pageSize { set; get; }
    }
}
