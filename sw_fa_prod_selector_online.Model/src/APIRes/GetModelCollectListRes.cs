/*
 * Page of collected selection records. pageNum is an int, while pageSize and total arrive as
 * strings.
 */
namespace sw_fa_prod_selector_online.Model.APIRes
{
    public class GetModelCollectListRes
    {
        public int pageNum { set; get; }
        public string pageSize { set; get; }
        public string total { set; get; }
        public ModelCollectListRes[] sourceList { set; get; }
    }
}
