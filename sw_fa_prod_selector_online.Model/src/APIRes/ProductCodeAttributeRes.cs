namespace sw_fa_prod_selector_online.Model.APIRes
{
    /// <summary>
    /// 属性响应模型
    /// </summary>
    public class ProductCodeAttributeRes
    {
        /// <summary>
        /// 属性名称
        /// </summary>
        public string attributeMark { set; get; }
        /// <summary>
        /// 编码ID集合
        /// </summary>
        public object[] productCodeIdList { set; get; }
        /// <summary>
        /// 是否为附加属性
        /// </summary>
        public string isAdditional { set; get; }
        /// <summary>
        /// 属性代替其他属性(1是0否)
        /// </summary>
        public string isReplace { set; get; }

        /// <summary>
        /// Step value kept as text.
        /// </summary>
        public string stepValue { set; get; }

        /// <summary>
        /// Id used in ValueSelectReq and AttributeSelectorList requests.
        /// </summary>
        public string attributeId { set; get; }
        /// <summary>
        /// 附加属性分组
        /// </summary>
        public string additionalAttributeGroup { get; set; }
        /// <summary>
        /// 属性名称
        /// </summary>
        public string name { set; get; }
        /// <summary>
        /// 属性显示名
        /// </summary>
        public string displayName { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public string unit { get; set; }
        /// <summary>
        /// 属性排序
        /// </summary>
        public int sort { set; get; }

        /// <summary>
        /// Nullable: a missing model order stays null instead of zero.
        /// </summary>
        public int? modelSort { set; get; }
        /// <summary>
        /// 属性类型
        /// </summary>
        public string type { set; get; }
        /// <summary>
        /// 是否为规格编码属性
        /// </summary>
        public string isWithAttribute { set; get; }
        /// <summary>
        /// 是否为建模属性
        /// </summary>
        public string isModelAttrbute { set; get; }
        /// <summary>
        /// 是否需要后台建模
        /// </summary>
        public int isBuilderAttribute { set; get; }
        /// <summary>
        /// 是否显示
        /// </summary>
        public string isShow { set; get; }
        /// <summary>
        /// 备注
        /// </summary>
        public string remarks { set; get; }

        /// <summary>
        /// 附加属性内分的附加属性组
        /// </summary>
        public string insideAdditionalAttributeGroup { set; get; }
    }
}
