namespace sw_fa_prod_selector_online.Model.APIReq
{
    /// <summary>
    /// Request for a build package, with the full build params nested.
    /// </summary>
    public class PackageBuilderParamReq : SignReq
    {
        /// <summary>
        /// 编码ID
        /// </summary>
        public string productId { set; get; }
        /// <summary>
        /// 产品编码模式ID
        /// </summary>
        public string productCodePatternId { set; get; }
        /// <summary>
        /// 模型类型
        /// </summary>
        public string fullModel { set; get; }
        /// <summary>
        /// 编码
        /// </summary>
        public string modelPattern { set; get; }
        /// <summary>
        /// 所有属性及值,附加属性
        /// </summary>
        public BuilderParamReq buildParam { get; set; }
    }
}
