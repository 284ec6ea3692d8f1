namespace sw_fa_prod_selector_online.Model.APIRes
{
    /// <summary>
    /// 资料下载实体
    /// </summary>
    public class AttachmentRes
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string name { set; get; }
        /// <summary>
        /// 类型
        /// </summary>
        public string type { set; get; }
        /// <summary>
        /// 文件大小
        /// </summary>
        public string fileSize { set; get; }
        /// <summary>
        /// 显示顺序
        /// </summary>
        public string sort { set; get; }
        /// <summary>
        /// 地址
        /// </summary>
        public string path { set; get; }
        /// <summary>
        /// 是否收藏1收藏0未收藏
        /// </summary>
        public string haveCollect { get; set; }
        /// <summary>
        /// 商家ID
        /// </summary>
        public string merchantId { get; set; }
        /// <summary>
        /// 商家名称
        /// </summary>
        public string merchantName { get; set; }
    }
}
