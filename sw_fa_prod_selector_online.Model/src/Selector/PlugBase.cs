namespace sw_fa_prod_selector_online.Model.Selector
{
    /// <summary>
    /// Local copy of the plug-in base info that the selector shows.
    /// </summary>
    public class PlugBase
    {
        /// <summary>
        /// Kept as a string, the same type as the id in SWPlugBaseRes.
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 品牌商ID
        /// </summary>
        public string MerchantId { get; set; }
        /// <summary>
        /// 插件名称
        /// </summary>   
        public string Name { get; set; }
        /// <summary>
        /// Logo文件名，不为空，可显示
        ///  1.插件使用：为空则显示默认Logo(使用程序集本地图片)，有值则调下载接口再显示。可做本地缓存
        /// </summary>        
        public string Logo { get; set; }
        /// <summary>
        /// 作用描述
        /// </summary>
        public string About { get; set; }
        /// <summary>
        /// 文件名Icon，挑选器底的名称，插件Icon不为空则显示，反之显示白色空格。可做本地缓存
        /// </summary>
        public string Icon { get; set; }

        /// <summary>
        /// 官方网站
        /// </summary>
        public string OfficialWebsite { get; set; }
        /// <summary>
        /// 意见反馈
        /// </summary>
        public string Feedback { get; set; }
        /// <summary>
        /// 服务条款
        /// </summary>
        public string TermsOfService { get; set; }

    }
}
