using System;
using System.Configuration;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using sw_fa_prod_selector_online.Model.Enumable;

namespace sw_fa_prod_selector_online.Common.Extend
{
    public class CommonHelper
    {
        private static readonly ProgramPathHelper _programPathHelper = new ProgramPathHelper();

        /// <summary>
        /// Lower-case hex MD5 of the UTF-8 text.
        /// </summary>
        public static string GetMD5(string str)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
                StringBuilder sb = new StringBuilder();
                foreach (byte b in hash) sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }

        /// <summary>
        /// The appSetting of that name from the App.config beside the program (the one APIHelper.GetDomain reads).
        /// </summary>
        public static string GetConfig(ConfigType configType)
        {
            try
            {
                Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = _programPathHelper.GetProgramPath() + "\\App.config" }, ConfigurationUserLevel.None);
                return configuration.AppSettings.Settings[configType.ToString()]?.Value ?? string.Empty;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("CommonHelper", "GetConfig：" + ex.Message, ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Deletes the files under the program's folder of that name older than day days.
        /// </summary>
        public static bool CacheFileDelete(string folder, int day)
        {
            try
            {
                var files = FileHelper.GetFiles(folder);
                if (files == null) return true;
                foreach (var file in files)
                {
                    if ((DateTime.Now - File.GetLastWriteTime(file)).Days >= day) FileHelper.FileDelete(file);
                }
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("CommonHelper", "CacheFileDelete：" + ex.Message, ex);
                return false;
            }
        }

        /// <summary>
        /// Deletes model previews and preview PDFs older than day days.
        /// </summary>
        public static bool PreViewCacheDelete(int day)
        {
            return CacheFileDelete(ModelFloderType.Model.ToString(), day) & CacheFileDelete(ModelFloderType.PreviewPDF.ToString(), day);
        }
    }
}
