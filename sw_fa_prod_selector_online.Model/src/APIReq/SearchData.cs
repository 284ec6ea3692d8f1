/*
 * Unsigned search input made of two strings: a code name and a full pattern.
 */
namespace sw_fa_prod_selector_online.Model.APIReq
{
    /// <summary>
    /// 平台搜索接口接受参数
    /// </summary>
    public class SearchData
    {
        public string codeName { get; set; }
        public string fullPattern { get; set; }
    }
}
