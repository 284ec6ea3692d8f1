namespace sw_fa_prod_selector_online.Model.APIReq
{
    /// <summary>
    /// One attribute sent for building; groupBy keeps extra attributes apart.
    /// </summary>
    public class AttrInfoReq
    {
        /// <summary>
        /// 属性名称
        /// </summary>
        public string name { set; get; }

        /// <summary>
        /// 属性值
        /// </summary>
        public string value { set; get; }

        
        /// <summary>
        /// 附加属性分组
        /// </summary>
        public string groupBy { get; set; }
    }
}
