namespace sw_fa_prod_selector_online.Model.APIRes
{
    /// <summary>
    /// 附加属性限制
    /// </summary>
    public class AdditionalRes
    {
        /// <summary>
        /// 编码ID
        /// </summary>
        public string productCodeId { set; get; }
        /// <summary>
        /// 编码名称
        /// </summary>
        public string codeName { set; get; }
        /// <summary>
        /// 所包含附加属性ID集合
        /// </summary>
        public ProductCodeAttributeRes[] codeAdditionalAttributeList { set; get; }
        /// <summary>
        /// 所包含附加条件集合
        /// </summary>
        public CodeAdditionalConditionRes[] codeAdditionalConditionList { set; get; }
    }
}
