/*
 * Carries one modelling request: product code, webhook key, external parameter, model type, a
 * download flag held as an int, a cache string and attribute name/value pairs.
 */
namespace sw_fa_prod_selector_online.Model.APIReq
{
    public class BuilderParamReq
    {
        public string product_code { set; get; }
        public string webhook_key { set; get; }
        public string external_param { set; get; }
        public string model_type { set; get; }
        public int is_download_request { set; get; }
        public string cache { set; get; }
        /// <summary>
        /// 建模参数的key名暂时为attr_info
        /// </summary>
        public AttrInfoReq[] attr_info { set; get; }
    }
}
