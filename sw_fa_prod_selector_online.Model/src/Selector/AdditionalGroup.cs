/*
 * Named group of additional attributes with a Guid id. ses holds the group's attributes and stays
 * null until it is assigned, since it has no initializer.
 */
using System;
using System.Collections.Generic;

namespace sw_fa_prod_selector_online.Model.Selector
{
    /// <summary>
    ///  附加属性分组
    /// </summary>
    public class AdditionalGroup
    {
        public Guid Id { get; set; }
        public string GroupName { get; set; }
        /// <summary>
        /// 一个分组的属性集合
        /// </summary>
        public List<APIRes.ProductCodeAttributeRes> ses { get; set; }
    }
}
