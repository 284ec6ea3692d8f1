/*
 * One modelling parameter returned by the server. Its first seven fields match StepData by name;
 * in place of stepNo, StepData has an int position and nested params. All fields are strings
 * except stepNo, so any numeric parsing is left to the caller.
 */
namespace sw_fa_prod_selector_online.Model.APIRes
{
    /// <summary>
    /// BuilderParamRes
    /// </summary>
    public class BuilderParamRes
    {
        public string model_interface_id { set; get; }
        public string name { set; get; }
        public string interfaceName { set; get; }
        public string driveType { set; get; }
        public string is_config { set; get; }
        public string origin_value { set; get; }
        public string value { set; get; }
        public int stepNo { set; get; }
        /// <summary>
        /// 统一路径入口原创newparam的第6位置，倒数第5位置
        /// </summary>
        public string checkExtraction { set; get; }
    }
}
