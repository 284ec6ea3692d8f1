/*
 * Extends the server attribute record with a parsed value model and a list of additional
 * attributes. The list starts empty, while AttributeValueModel stays null until it is set.
 */
using sw_fa_prod_selector_online.Model.APIRes;
using System.Collections.Generic;

namespace sw_fa_prod_selector_online.Model.Selector
{
    /// <summary>
    /// 属性值
    /// </summary>
    public class SeProductCodeAttributeBM : ProductCodeAttributeRes
    {
        public AttributeValueModel AttributeValueModel { get; set; }
    

        public List<ProductCodeAttributeRes> CodeAdditionalAttributeRes = new List<ProductCodeAttributeRes>();
    }
}
