/*
 * Passes lookups, writes and deletes of model cache records straight through to BuModelCacheDAL,
 * stamping the current local time on create and update. It also clears cache data when the plugin
 * starts: iniCacheDelete removes three folders under the program path and clears log files. It
 * then reads a day count from preViewCache.xml and passes it to both preview and model cache
 * cleanup. Errors during startup cleanup are logged, not thrown.
 */
using sw_fa_prod_selector_online.Common.Extend;
using sw_fa_prod_selector_online.DAL.Builder;
using sw_fa_prod_selector_online.Model.Builder;
using sw_fa_prod_selector_online.Model.Enumable;
using System;
using System.IO;

namespace sw_fa_prod_selector_online.BLL.Builder
{
    public class BuModelCacheBLL
    {
        /// <summary>
        /// Each BLL instance owns its own DAL instance, and every query and write goes through it.
        /// </summary>
        private readonly BuModelCacheDAL _buModelCacheDAL = new BuModelCacheDAL();
        /// <summary>
        /// Static and shared by all instances; only iniCacheDelete uses it, to locate the program
        /// folder.
        /// </summary>
        private static readonly ProgramPathHelper _programPathHelper = new ProgramPathHelper();
        public BuModelCache Get(string modelName)
        {
            return _buModelCacheDAL.Get(modelName);
        }

        public BuModelCache GetByOssId(string ossId)
        {
            return _buModelCacheDAL.GetByOssId(ossId);
        }

        public BuModelCache GetByRequestKey(string requestKey)
        {
            return _buModelCacheDAL.GetByRequestKey(requestKey);
        }

        public bool Delete(int id)
        {
            return _buModelCacheDAL.Delete(id);
        }

        /// <summary>
        /// Create and update times are both set from one call's local clock; the create time is
        /// written as yyyy-MM-dd HH:mm:ss, so that DeleteByTime's DATE() can read it.
        /// </summary>
        public bool Create(string modelName, string ossId, string modelPath, string requestKey)
        {
            var buModel = new BuModelCache
            {
                ModelName = modelName,
                OssId = ossId,
                RequestKey = requestKey,
                ModelPath = modelPath,
                CreateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                UpdateTime = DateTime.Now.ToString(),

            };
            return _buModelCacheDAL.Create(buModel);
        }

        public bool Update(int id, string modelName, string ossId, string modelPath,string requestKey)
        {
            // Id picks the row to change; CreateTime is not set here, only UpdateTime is
            // refreshed.
            var buModel = new BuModelCache
            {
                Id = id,
                ModelName = modelName,
                OssId = ossId,
                ModelPath = modelPath,
                RequestKey = requestKey,
                UpdateTime = DateTime.Now.ToString(),

            };
            return _buModelCacheDAL.Update(buModel);
        }


        #region 删除缓存相关文件
        /// <summary>
        /// The result of DeleteByTime is discarded, so the return value reflects only the file
        /// cleanup of the model cache folder for the same day count.
        /// </summary>
        public bool DelteModel(int day)
        {
            _buModelCacheDAL.DeleteByTime(day);
            return CommonHelper.CacheFileDelete(ModelFloderType.模型缓存文件夹.ToString(), day);
        }

        public bool DelteAll()
        {
            return _buModelCacheDAL.DeleteAll();
        }
        /// <summary>
        /// 插件启动时删除缓存文件
        /// </summary>
        public void iniCacheDelete()
        {
            // Any failure in path lookup, folder deletion or parsing lands in the catch below, so
            // startup goes on.
            try
            {
                var proPath = _programPathHelper.GetProgramPath();
                var modelPath = Path.Combine(proPath, ModelFloderType.模型插件.ToString());
                var tmpModelPath = Path.Combine(proPath, ModelFloderType.临时模型文件夹.ToString());
                var audioPath = Path.Combine(proPath, ModelFloderType.语音文件夹.ToString());
                // Each folder is deleted only if it exists, so a first run with no folders does
                // nothing here.
                if (Directory.Exists(modelPath))
                {
                    FileHelper.DirectoryDelete(modelPath);
                }
                if (Directory.Exists(tmpModelPath))
                {
                    FileHelper.DirectoryDelete(tmpModelPath);
                }
                if (Directory.Exists(audioPath))
                {
                    FileHelper.DirectoryDelete(audioPath);
                }
                LogHelper.LogFileDelete();
                // The value is read as a day count; for example "7" gives 7 to both cleanups,
                // while non-numeric text makes Convert.ToInt32 throw, which is caught and logged.
                var strPreViewCache = XmlHelepr.ReadPreViewCache("preViewCache.xml", "preViewCache");
                if (!string.IsNullOrWhiteSpace(strPreViewCache))
                {
                    CommonHelper.PreViewCacheDelete(Convert.ToInt32(strPreViewCache));
                    DelteModel(Convert.ToInt32(strPreViewCache));
                }
            }
            catch (Exception ex)
            {

                LogHelper.WriteLog(this.GetType().Name, "初始化清除缓存失败：" + ex.Message, ex, LogType.Error);
            }

        }
        #endregion
    }
}
