using sw_fa_prod_selector_online.Model.APIRes;

namespace sw_fa_prod_selector_online.Model.APIRes
{
    /// <summary>
    /// 产品详情
    /// </summary>
    public class ProductInfoRes
    {
        /// <summary>
        /// 产品ID
        /// </summary>
        public string productId { set; get; }
        /// <summary>
        /// Product logo path as sent by the server.
        /// </summary>
        public string productLogo { get; set; }
        /// <summary>
        /// 产品名称
        /// </summary>
        public string name { set; get; }
        /// <summary>
        /// 产品描述
        /// </summary>
        public string description { set; get; }
        /// <summary>
        /// 品牌ID
        /// </summary>
        public string brandId { set; get; }
        /// <summary>
        /// 品牌名称
        /// </summary>
        public string brandName { set; get; }
        /// <summary>
        /// 建模模型预览地址
        /// </summary>
        public string previewModelPath { set; get; }
        /// <summary>
        /// PDF文档预览地址
        /// </summary>
        public string previewPdf { set; get; }
        /// <summary>
        /// 获取跳转链接
        /// </summary>
        public string externalLink { get; set; }
        /// <summary>
        /// 附件
        /// </summary>
        public AttachmentRes[] attachmentList { set; get; }

        /// <summary>
        /// 当前产品是否被收藏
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
        /// <summary>
        /// 路径
        /// </summary>
        public CategoryVO[] categoryVOS { get; set; }
    }
}
