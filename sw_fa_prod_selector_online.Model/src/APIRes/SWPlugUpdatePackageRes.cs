/*
 * Update package information: id, version, change description, download address and a split-line
 * string, plus an int isUpdate flag that tells whether an update exists.
 */
using sw_fa_prod_selector_online.Model.APIRes;

namespace sw_fa_prod_selector_online.Model.APIRes
{
    public class SwPlugUpdatePackageRes
    {
        public string id { set; get; }
        public string version { set; get; }
        public string updateContent { set; get; }
        public string downloadAddr { set; get; }
        public string updateVersionSplitLine { set; get; }
        /// <summary>
        /// 是否更新（1有更新，0没）
        /// </summary>
        public int isUpdate { get; set; }
    }
}
