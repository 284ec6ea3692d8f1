namespace sw_fa_prod_selector_online.Model.APIRes
{
    /// <summary>
    /// 品牌响应模型
    /// </summary>
    public class ProductSelectionRes
    {
        /// <summary>
        /// 属性限制集合
        /// </summary>
        public CodeAttributeConstraintRes[] attributeConstraintList { get; set; }
        /// <summary>
        /// 属性集合
        /// </summary>
        public ProductCodeAttributeRes[] productCodeAttributeList { get; set; }
        /// <summary>
        /// 所有产品编码及属性
        /// </summary>
        public CodePatterLineVO[] codePatterLineVOList { get; set; }
        /// <summary>
        /// 附加属性限制
        /// </summary>
        public AdditionalRes[] additionalList { get; set; }
    }
}
