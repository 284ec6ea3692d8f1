namespace sw_fa_prod_selector_online.Model.APIRes
{
    /// <summary>
    /// 编码选择模式
    /// </summary>
    public class CodePatterLineVO
    {
        /// <summary>
        /// 六类ID
        /// </summary>
        public string productId { set; get; }
        /// <summary>
        /// 六类名称
        /// </summary>
        public string productName { set; get; }
        /// <summary>
        ///  编码ID
        /// </summary>
        public string productCodeId { set; get; }
        /// <summary>
        /// 编码名称
        /// </summary>
        public string codeName { set; get; }
        /// <summary>
        /// 排序
        /// </summary>
        public string sort { set; get; }
        /// <summary>
        /// Pattern id, as distinct from the code id of this row.
        /// </summary>
        public string productCodePatternId { set; get; }
        /// <summary>
        /// 编码ID
        /// </summary>
        public string modelPattern { set; get; }
        /// <summary>
        /// 编码集合
        /// </summary>
        public AttributeValueRes[] attributeValueList { set; get; }
    }
}
