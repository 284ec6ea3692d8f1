namespace sw_fa_prod_selector_online.Model.APIReq
{
    /// <summary>
    /// 获取pdf文档请求参数
    /// 无签名
    /// </summary>
    public class GetPDFInfoReq
    {
        /// <summary>
        /// pdf文档名称带上.pdf
        /// </summary>
        public string previewPdf { set; get; }
    }
}
