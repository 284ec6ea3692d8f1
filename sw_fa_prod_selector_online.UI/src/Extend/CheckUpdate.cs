using Newtonsoft.Json;
using sw_fa_prod_selector_online.BLL.Builder;
using sw_fa_prod_selector_online.Common.Extend;
using sw_fa_prod_selector_online.Model.APIRes;
using sw_fa_prod_selector_online.Model.Enumable;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace sw_fa_prod_selector_online.UI.Extend
{
    /// <summary>
    /// 检查更新，启动清理
    /// </summary>
    public class CheckUpdate
    {
        private static readonly ProgramPathHelper _programPathHelper = new ProgramPathHelper();

        /// <summary>
        /// 检查插件版本: asks the service for this merchant's update packages; when one is marked as an update,
        /// offers it and downloads it into the Update folder beside the program.
        /// </summary>
        public static void CheckUpdateMethod()
        {
            try
            {
                var resDatas = Task.Run(async () => await APIHelper.QueryUpdatePackageListAsync()).Result;
                if (resDatas == null || !resDatas.success || resDatas.data == null) return;
                var packages = JsonConvert.DeserializeObject<List<SwPlugUpdatePackageRes>>(resDatas.data.ToString());
                var package = packages?.FirstOrDefault(x => x.isUpdate == 1);
                if (package == null) return;
                LogHelper.WriteLog("CheckUpdate", $"发现新版本:{package.version}", null, LogType.Info);
                if (MessageBox.Show($"发现新版本 v{package.version}\r\n{package.updateContent}\r\n是否下载更新？", "检查更新", MessageBoxButtons.YesNo) != DialogResult.Yes) return;
                var toPath = Path.Combine(_programPathHelper.GetProgramPath(), "Update", Path.GetFileName(new Uri(package.downloadAddr).LocalPath));
                Directory.CreateDirectory(Path.GetDirectoryName(toPath));
                Task.Run(async () => await APIHelper.DownLoadAsync(package.downloadAddr, toPath)).Wait();
                if (File.Exists(toPath))
                    MessageBox.Show("更新包已下载：" + toPath + "\r\n请关闭SolidWorks后安装。", "检查更新");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("CheckUpdate", "检查更新失败：" + ex.Message, ex, LogType.Error);
            }
        }

        /// <summary>
        /// 清除文件夹: the start-up cleanup of temporary folders, old logs and expired model caches.
        /// </summary>
        public static void DeleteOldDic()
        {
            new BuModelCacheBLL().iniCacheDelete();
        }
    }
}
