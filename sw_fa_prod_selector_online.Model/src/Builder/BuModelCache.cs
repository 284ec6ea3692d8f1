namespace sw_fa_prod_selector_online.Model.Builder
{
    /// <summary>
    /// One cached built model, found again by its request key so the same model need not be built
    /// twice.
    /// </summary>
    public class BuModelCache
    {
        /// <summary>
        /// Numeric id, unlike the string ids used in the API shapes.
        /// </summary>
        public int Id { set; get; }
        /// <summary>
        /// 模型名
        /// </summary>
        public string ModelName { get; set; }
        /// <summary>
        /// 模型Oss文件地址
        /// </summary>
        public string OssId { get; set; }
        /// <summary>
        /// 请求Key
        /// </summary>
        public string RequestKey { get; set; }
        /// <summary>
        /// 模型保存路径
        /// </summary>
        public string ModelPath { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public string CreateTime { get; set; }
        /// <summary>
        /// 更新时间
        /// </summary>
        public string UpdateTime { get; set; }
    }
}
