/*
 * Plugin base information from the server. Every field is a string, including isDelete and both
 * timestamps, so flags and dates must be parsed by the caller. PlugBase holds PascalCase
 * counterparts for most of these fields.
 */
namespace sw_fa_prod_selector_online.Model.APIRes
{
    public class SWPlugBaseRes
    {

        public string id { set; get; }

        public string merchantId { set; get; }

        public string name { set; get; }

        public string logo { set; get; }

        public string icon { set; get; }

        public string about { set; get; }

        public string isDelete { set; get; }

        public string createTime { set; get; }

        public string updateTime { set; get; }

        public string termsOfService { set; get; }

        public string feedback { set; get; }
    }
}
