/*
 * Paged result of a category query, holding a list of categories, a list of products and an
 * integer total. The two item types are plain string records, except that CategoryReq also has an
 * int is3d. Both lists are null until assigned.
 */
using System.Collections.Generic;

namespace sw_fa_prod_selector_online.Model.APIReq
{
    public class QueryByCategoryIdRes
    {
        public List<CategoryReq> category { set; get; }
        public List<ProductListReq> productList { set; get; }
        public int total { set; get; }
    }


    public class ProductListReq
    {
        public string id { set; get; }
        public string name { set; get; }
        public string pid { set; get; }
        public string productNum { get; set; }
        public string path { get; set; }
    }

    public class CategoryReq
    {
        public string id { set; get; }
        public string brandId { set; get; }
        public int is3d { get; set; }
        public string name { set; get; }
        public string path { set; get; }
    }
}
