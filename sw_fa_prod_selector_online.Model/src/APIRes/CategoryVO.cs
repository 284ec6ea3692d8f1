/*
 * One node of a product's category path, with id, parent id, name, path and level all held as
 * strings.
 */
namespace sw_fa_prod_selector_online.Model.APIRes
{
    /// <summary>
    /// 产品分类
    /// </summary>
    public class CategoryVO
    {
        public string id { set; get; }
        public string pid { set; get; }
        public string name { set; get; }
        public string path { set; get; }
        public string level { set; get; }
    }
}
