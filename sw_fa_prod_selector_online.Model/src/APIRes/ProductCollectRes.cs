namespace sw_fa_prod_selector_online.Model.APIRes
{
    /// <summary>
    /// One favourite product as returned by the list call.
    /// </summary>
    public class ProductCollectRes
    {

        /// <summary>
        /// 收藏记录ID
        /// </summary>
        public string id { set; get; }
        /// <summary>
        /// 系列ID
        /// </summary>
        public string productId { set; get; }
        /// <summary>
        /// 系列名称
        /// </summary>
        public string productName { set; get; }
        /// <summary>
        /// 描述
        /// </summary>
        public string description { set; get; }

        /// <summary>
        /// 三维图片地址
        /// </summary>
        public string previewModelPath { set; get; }


        /// <summary>
        /// 获取跳转链接
        /// </summary>
        public string externalLink { get; set; }

        /// <summary>
        /// 是否有三维图片，1是
        /// </summary>
        public string is3D { get; set; }
        /// <summary>
        ///  产品浏览人数
        /// </summary>
        public int viewNum { set; get; }
        /// <summary>
        /// 产品路径
        /// </summary>
        public string path { set; get; }
        /// <summary>
        /// 品牌ID
        /// </summary>
        public string brandId { set; get; }
        /// <summary>
        /// 品牌名称
        /// </summary>
        public string brandName { set; get; }
    }
}
