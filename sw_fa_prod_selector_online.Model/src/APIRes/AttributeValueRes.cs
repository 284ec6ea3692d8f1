namespace sw_fa_prod_selector_online.Model.APIRes
{
    /// <summary>
    /// 属性可选择值
    /// </summary>
    public class AttributeValueRes
    {
        /// <summary>
        /// 属性名称
        /// </summary>
        public string attributeMark { set; get; }
        /// <summary>
        /// 是否为编码选择值[1是0否]
        /// </summary>
        public int ofThisCode { set; get; }
        /// <summary>
        /// 可选值
        /// </summary>
        public string value { set; get; }
        /// <summary>
        /// 显示值
        /// </summary>
        public string displayValue { get; set; }
        /// <summary>
        /// Row index comes as a string, not as a number.
        /// </summary>
        public string rowIndex { get; set; }
    }
}
