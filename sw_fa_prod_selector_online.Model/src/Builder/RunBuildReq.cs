/*
 * Input for a build run: type, storage mode, source file, output path, an int modelling type and
 * the ParamData tree. That tree type is shared with PackageBuilderParamRes, which is why the
 * APIRes namespace is imported.
 */
using sw_fa_prod_selector_online.Model.APIRes;

namespace sw_fa_prod_selector_online.Model.Builder
{
    public class RunBuildReq
    {
        public string type { set; get; }
        /// <summary>
        /// 存储方式
        /// </summary>
        public string requestType { set; get; }
        public string sourceFilePath { set; get; }
        public string outputPath { set; get; }
        /// <summary>
        /// 建模方式
        /// </summary>
        public int modelingType { get; set; }
        /// <summary>
        /// 建模参数,包含缓存及不含缓存
        /// </summary>
        public ParamData[] @params { get; set; }
    }
}
