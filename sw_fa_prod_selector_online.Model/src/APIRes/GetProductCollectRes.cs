/*
 * Page of collected products, with an integer total, page size and page number alongside the data
 * array.
 */
namespace sw_fa_prod_selector_online.Model.APIRes
{
    public class GetProductCollectRes
    {
        public int total { set; get; }
        public ProductCollectRes[] data { get; set; }
        public int pageSize { set; get; }
        public int pageNum { set; get; }
        }
}
