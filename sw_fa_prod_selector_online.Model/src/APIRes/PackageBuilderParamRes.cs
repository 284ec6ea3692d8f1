/*
 * Describes a modelling job returned by the server: output file and storage location, request
 * identifiers, cache use, webhook parameters and a tree of parameter steps. ParamData and StepData
 * refer to each other, so the tree can nest to any depth: a ParamData holds steps, and each
 * StepData may hold further ParamData, with null ending a branch.
 */
namespace sw_fa_prod_selector_online.Model.APIRes
{
    /// <summary>
    /// PackageBuilderParamRes
    /// </summary>
    public class PackageBuilderParamRes
    {
        public bool shouldCreateStep { set; get; }
        public int modelingType { set; get; }
        public string fileName { set; get; }
        public string ossId { set; get; }
        public string ossUrl { set; get; }
        public string requestType { set; get; }
        public string requestKey { set; get; }
        public string requestCacheFilePath { set; get; }
        /// <summary>
        /// requestId is a long here, while the requestId inherited from SignReq is a string.
        /// </summary>
        public long requestId { set; get; }
        public bool useCache { set; get; }
        public ExternalParam externalParam { set; get; }
        public string type { set; get; }
        /// <summary>
        /// The @ prefix lets a C# keyword serve as the member name, so the property's name is
        /// params.
        /// </summary>
        public ParamData[] @params { get; set; }
    }
    /// <summary>
    /// 外部参数
    /// </summary>
    public class ExternalParam
    {
        public string requestKeyOfStep { set; get; }
        public string requestKey { set; get; }
        public string userId { set; get; }
        public string webhookKey { set; get; }
    }

    /// <summary>
    /// 建模参数
    /// </summary>
    public class ParamData
    {
        public StepData[] step { set; get; }
    }

    /// <summary>
    /// StepData
    /// </summary>
    public class StepData
    {
        public string model_interface_id { set; get; }
        public string name { set; get; }
        public string interfaceName { set; get; }
        public string driveType { set; get; }
        public string is_config { set; get; }
        public string origin_value { set; get; }
        public string value { set; get; }
        /// <summary>
        /// position is an int, like stepNo in BuilderParamRes, and is carried per step rather than
        /// per ParamData.
        /// </summary>
        public int position { set; get; }
        public ParamData[] @params { get; set; }
    }
}
