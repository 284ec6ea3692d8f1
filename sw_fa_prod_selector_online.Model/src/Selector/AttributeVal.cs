/*
 * Simple pair of an attribute name and value, both strings.
 */
namespace sw_fa_prod_selector_online.Model.Selector
{
    /// <summary>
    /// 属性值
    /// </summary>
    public class AttributeVal
    {
        public string name { get; set; }
        public string value { get; set; }
    }
}
