namespace sw_fa_prod_selector_online.Model.APIReq
{
    /// <summary>
    /// 保存日志请求参数
    /// </summary>
    public class SaveLogReq : SignReq
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public string userId { get; set; }
        /// <summary>
        /// 日志来源插件
        /// </summary>
        public int plugSource { get; set; }

        /// <summary>
        /// 插件版本ID
        /// </summary>
        public string plugVersionId { get; set; }

        /// <summary>
        /// 日志来源插件端或网站端
        /// </summary>
        public int logSource { get; set; }
        /// <summary>
        /// 日志信息
        /// </summary>
        public string errorMsg { get; set; }
        /// <summary>
        /// 错误堆栈信息
        /// </summary>
        public string stackMsg { get; set; }
    }
}
