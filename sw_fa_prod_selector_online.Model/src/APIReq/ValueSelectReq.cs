/*
 * One selected attribute sent in a constraint check. It is identified by id and name, and its
 * chosen value is kept as a string.
 */
namespace sw_fa_prod_selector_online.Model.APIReq
{
    /// <summary>
    /// 已选择的属性
    /// </summary>
    public class ValueSelectReq
    {
        public string attributeId { set; get; }
        public string attributeName { set; get; }
        /// <summary>
        /// 属性选择值
        /// </summary>
        public string value { set; get; }
    }
}
