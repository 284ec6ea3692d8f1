/*
 * Attachment parameter that pairs a file name with its file path.
 */
namespace sw_fa_prod_selector_online.Model.Selector
{
    /// <summary>
    /// 附件参数
    /// </summary>
    public class FileDate
    {
        public string FileName { get; set; }
        public string FilePath { set; get; }
    }
}
