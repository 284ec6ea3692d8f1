using System;
using System.Collections.Generic;

namespace sw_fa_prod_selector_online.Model.Selector
{
    /// <summary>
    /// 属性值(特定值/自定义值)
    /// </summary>
    public class AttributeValueModel
    {
        /// <summary>
        /// Raw value text, kept beside the parsed forms below.
        /// </summary>
        public string ValStr { get; set; }
        /// <summary>
        /// 单选
        /// </summary>
        public List<SingleSelectValModel> SingleSelectVals = new List<SingleSelectValModel>();
        /// <summary>
        /// 单选(不合并情况下)
        /// </summary>
        public List<string> SingleStrSelectVals = new List<string>();
        /// <summary>
        /// 范围型
        /// </summary>
        public RangeModel RangeModel = new RangeModel();
    }
    /// <summary>
    /// Keeps each choice with its position, so display order does not depend on list order.
    /// </summary>
    public class SingleSelectValModel
    {
        public int Index { get; set; }
        public string SingleSelectVal { get; set; }
    }
    /// <summary>
    /// Bounds of a range value. SpecificValues starts null, unlike the lists above, and StepUpValue
    /// stays null when no step is given.
    /// </summary>
    public class RangeModel
    {
        /// <summary>
        /// 最小
        /// </summary>
        public double MinNum { get; set; }
        /// <summary>
        /// 最大
        /// </summary>
        public double MaxNum { get; set; }
        /// <summary>
        /// 特定值
        /// </summary>
        public List<double> SpecificValues { get; set; }
        /// <summary>
        /// 步进值
        /// </summary>
        public double? StepUpValue { get; set; }
    }
}
