namespace sw_fa_prod_selector_online.Model.APIRes
{
    /// <summary>
    /// 属性限制响应模型
    /// </summary>
    public class CodeAttributeConstraintRes
    {
        /// <summary>
        /// 属性ID
        /// </summary>
        public string id { set; get; }
        /// <summary>
        /// 系列ID
        /// </summary>
        public string productId { set; get; }
        /// <summary>
        /// 编码ID
        /// </summary>
        public string productCodeId { set; get; }
        /// <summary>
        /// 限制属性名称
        /// </summary>
        public string constraintWithParamName { set; get; }
        /// <summary>
        /// 限制属性ID
        /// </summary>
        public string constraintWithParamId { set; get; }
        /// <summary>
        /// 属性限制提示
        /// </summary>
        public string constraintHint { set; get; }
        /// <summary>
        /// 限制条件是否生效(1生效0失效)
        /// </summary>
        public int constraintStatus { set; get; }
        /// <summary>
        /// 是否为条件限制(1是0否)
        /// </summary>
        public int isCondition { set; get; }
        /// <summary>
        /// 是否为关系(1是0否)
        /// </summary>
        public int isRelation { set; get; }
        /// <summary>
        /// 是否删除(1是0否)
        /// </summary>
        public int isDelete { set; get; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public string createTime { set; get; }
        /// <summary>
        /// 更新时间
        /// </summary>
        public string updateTime { set; get; }
    }
}
