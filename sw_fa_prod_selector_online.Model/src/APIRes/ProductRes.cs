/*
 * Product entry in CategoryInfoRes, tied to a brand, merchant and category by id strings. sort is
 * an int, so ordering by it is numeric rather than textual.
 */
namespace sw_fa_prod_selector_online.Model.APIRes
{
    /// <summary>
    /// 类别
    /// </summary>
    public class ProductRes
    {

        public string id { set; get; }
        public string brandId { set; get; }
        public string merchantId { set; get; }
        public string name { set; get; }
        public int sort { set; get; }
        public string description { set; get; }
        public string categoryId { set; get; }
        public string path { set; get; }
    }
}
