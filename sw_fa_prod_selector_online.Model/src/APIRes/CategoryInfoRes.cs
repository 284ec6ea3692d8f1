/*
 * Bundles a merchant record with arrays of brands, categories and products in one response.
 */
namespace sw_fa_prod_selector_online.Model.APIRes
{
    public class CategoryInfoRes
    {
        public MerchantRes merchant { set; get; }
        public BrandRes[] brand { set; get; }
        public CategoryRes[] category { set; get; }
        public ProductRes[] product { set; get; }
    }
}
