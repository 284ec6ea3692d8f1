using System;

namespace sw_fa_prod_selector_online.Model.Selector
{
    /// <summary>
    /// One release note of a plug-in version.
    /// </summary>
    public class PublishRecord
    {
        /// <summary>
        /// All fields are strings, so the time below is never parsed or checked against its format
        /// here.
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 品牌商ID
        /// </summary>
        public string MerchantId { get; set; }
        /// <summary>
        /// 应用ID
        /// </summary>
        public string ApplyId { get; set; }
        /// <summary>
        /// 版本
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        /// 更新说明
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// 发版时间，格式：yyyy-MM-dd hh:mm:ss
        /// </summary>
        public string CreateTime { get; set; }
    }
}
