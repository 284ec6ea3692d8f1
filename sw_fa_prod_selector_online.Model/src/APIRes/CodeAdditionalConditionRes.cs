namespace sw_fa_prod_selector_online.Model.APIRes
{
    /// <summary>
    /// 编码附加条件实体
    /// </summary>
    public class CodeAdditionalConditionRes
    {
        /// <summary>
        /// ID
        /// </summary>
        public string id { set; get; }
        /// <summary>
        /// Links this condition to one code attribute.
        /// </summary>
        public string productCodeAttributeId { set; get; }
        /// <summary>
        /// 属性名称
        /// </summary>
        public string attributeMark { set; get; }
        /// <summary>
        /// 选择值
        /// </summary>
        public string value { set; get; }
        /// <summary>
        /// 组
        /// </summary>
        public string additionalAttributeGroup { get; set; }
    }
}
