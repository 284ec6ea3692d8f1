/*
 * Search result made of an integer total count and the matching products in resultVOS.
 */
namespace sw_fa_prod_selector_online.Model.APIRes
{
    public class GlobalSearchProductRes
    {
        public int total { set; get; }
        public SearchProductRes[] resultVOS { get; set; }
    }
}
