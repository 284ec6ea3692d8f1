/*
 * Stores and looks up rows of the SQLite table bu_model_cache, which ties a model name to an OSS
 * id, a request key and a local model path, using Dapper over the connection string from DBHelper.
 * Each method opens its own short-lived connection inside a using block, so no connection or state
 * is shared between calls and the methods can be called in any order. Every failure is caught and
 * written to LogHelper rather than thrown, so callers see only null, false or, for DeleteByTime,
 * nothing at all.
 */
using Dapper;
using sw_fa_prod_selector_online.Common.Extend;
using sw_fa_prod_selector_online.DAL.DB;
using sw_fa_prod_selector_online.Model.Builder;
using System;
using System.Data.SQLite;

namespace sw_fa_prod_selector_online.DAL.Builder
{
    public class BuModelCacheDAL
    {
        /// <summary>
        /// 指定模型名称
        /// </summary>
        public BuModelCache Get(string modelName)
        {
            // A new connection is made per call and disposed on leaving the using block, including
            // after the catch below has logged an error.
            using (SQLiteConnection _connection = new SQLiteConnection(DBHelper.SelectorConnStr))
            {
                try
                {
                    _connection.Open();
                    string sql = "SELECT id AS Id, model_name AS ModelName, oss_id AS OssId, request_key AS RequestKey, model_path AS ModelPath FROM bu_model_cache WHERE model_name = @ModelName;";
                    // QueryFirstOrDefault gives null when no row matches; if several rows share
                    // the model name, the first row SQLite returns is used, since the query has no
                    // ORDER BY. The column aliases map snake_case columns onto the BuModelCache
                    // properties.
                    return _connection.QueryFirstOrDefault<BuModelCache>(sql, new { ModelName = modelName });
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog("BuModelCacheDAL", "Get:" + ex.Message, ex, Model.Enumable.LogType.Error);
                }
                // Reached only after an exception, so null here means a logged error, which
                // callers cannot tell apart from no match.
                return null;
            }
        }

        /// <summary>
        /// 通过OssId
        /// </summary>
        /// <param name="ossId"></param>
        /// <returns></returns>
        public BuModelCache GetByOssId(string ossId)
        {
            using (SQLiteConnection _connection = new SQLiteConnection(DBHelper.SelectorConnStr))
            {
                try
                {
                    _connection.Open();
                    string sql = "SELECT id AS Id, model_name AS ModelName, oss_id AS OssId, request_key AS RequestKey, model_path AS ModelPath FROM bu_model_cache WHERE oss_id = @OssId;";
                    // Same lookup as Get but keyed on oss_id; null for no match or a logged error.
                    return _connection.QueryFirstOrDefault<BuModelCache>(sql, new { OssId = ossId });
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog("BuModelCacheDAL", "GetByOssId:" + ex.Message, ex, Model.Enumable.LogType.Error);
                }
                return null;
            }
        }

        /// <summary>
        /// 通过请求键
        /// </summary>
        /// <param name="requestKey"></param>
        /// <returns></returns>
        public BuModelCache GetByRequestKey(string requestKey)
        {
            using (SQLiteConnection _connection = new SQLiteConnection(DBHelper.SelectorConnStr))
            {
                try
                {
                    _connection.Open();
                    string sql = "SELECT id AS Id, model_name AS ModelName, oss_id AS OssId, request_key AS RequestKey, model_path AS ModelPath FROM bu_model_cache WHERE request_key = @RequestKey;";
                    // Same lookup keyed on request_key, with the same null and duplicate-row
                    // behaviour as Get.
                    return _connection.QueryFirstOrDefault<BuModelCache>(sql, new { RequestKey = requestKey });
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog("BuModelCacheDAL", "GetByRequestKey:" + ex.Message, ex, Model.Enumable.LogType.Error);
                }
                return null;
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="day"></param>
        public void DeleteByTime(int day)
        {
            using (SQLiteConnection _connection = new SQLiteConnection(DBHelper.SelectorConnStr))
            {
                try
                {
                    _connection.Open();
                    // The cutoff is the current local time moved back by day days; a day of 0 puts
                    // the cutoff at today, and a negative day moves it into the future.
                    DateTime date = DateTime.Now.AddDays(-day);
                    // DATE() drops the time part on both sides, so whole days are compared: with
                    // day = 7, rows created on the seventh day back are removed at any hour, along
                    // with all older rows.
                    string sql = "DELETE FROM bu_model_cache WHERE DATE(create_time) <= DATE(@Date);";
                    // The affected row count is discarded, so callers learn neither how many rows
                    // were removed nor whether an error was logged.
                    _connection.Execute(sql, new { Date = date });
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog("BuModelCacheDAL", "DeleteByTime:" + ex.Message, ex, Model.Enumable.LogType.Error);
                }
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <returns></returns>
        public bool DeleteAll()
        {
            using (SQLiteConnection _connection = new SQLiteConnection(DBHelper.SelectorConnStr))
            {
                try
                {
                    _connection.Open();
                    string sql = "DELETE FROM bu_model_cache;";
                    // Returns false both for an already empty table and, via the catch, for a
                    // failed delete.
                    return _connection.Execute(sql) > 0;
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog("BuModelCacheDAL", "DeleteAll:" + ex.Message, ex, Model.Enumable.LogType.Error);
                }
                return false;
            }
        }

        /// <summary>
        /// 添加模型图纸缓存
        /// </summary>
        /// <param name="buModelCache"></param>
        /// <returns></returns>
        public bool Create(BuModelCache buModelCache)
        {
            try
            {
                // Id is not part of the insert, so the stored row's id comes from the database,
                // not from buModelCache.Id.
                string sql = "INSERT INTO bu_model_cache (model_name, oss_id, request_key, model_path, create_time, update_time) " +
                    "VALUES (@ModelName, @OssId, @RequestKey, @ModelPath, @CreateTime, @UpdateTime);";
                DynamicParameters param = new DynamicParameters();
                param.Add("ModelName", buModelCache.ModelName);
                param.Add("OssId", buModelCache.OssId);
                param.Add("RequestKey", buModelCache.RequestKey);
                param.Add("ModelPath", buModelCache.ModelPath);
                // Both timestamps are taken from the caller's object as given; nothing here fills
                // them in.
                param.Add("CreateTime", buModelCache.CreateTime);
                param.Add("UpdateTime", buModelCache.UpdateTime);
                using (SQLiteConnection _connection = new SQLiteConnection(DBHelper.SelectorConnStr))
                {
                    // The connection is never opened explicitly; Dapper opens a closed connection
                    // for the command and closes it afterwards.
                    return _connection.Execute(sql, param) > 0;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("BuModelCacheDAL", "Create:" + ex.Message, ex, Model.Enumable.LogType.Error);
                return false;
            }
        }

        /// <summary>
        /// 更新模型图纸缓存
        /// </summary>
        /// <param name="buModelCache"></param>
        /// <returns></returns>
        public bool Update(BuModelCache buModelCache)
        {
            try
            {
                string sql = "UPDATE bu_model_cache SET " +
                    "model_name=@ModelName, oss_id=@OssId, request_key = @RequestKey, model_path=@ModelPath, update_time=@UpdateTime WHERE id=@Id;";
                DynamicParameters param = new DynamicParameters();
                param.Add("Id", buModelCache.Id);
                param.Add("ModelName", buModelCache.ModelName);
                param.Add("OssId", buModelCache.OssId);
                param.Add("RequestKey", buModelCache.RequestKey);
                param.Add("ModelPath", buModelCache.ModelPath);
                // update_time is set to the current local time as a string, ignoring
                // buModelCache.UpdateTime, while create_time is left unchanged.
                param.Add("UpdateTime", DateTime.Now.ToString());
                using (SQLiteConnection _connection = new SQLiteConnection(DBHelper.SelectorConnStr))
                {
                    // False when no row has the given Id, as well as on a logged error.
                    return _connection.Execute(sql, param) > 0;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("BuModelCacheDAL", "Update:" + ex.Message, ex, Model.Enumable.LogType.Error);
                return false;
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool Delete(int id)
        {
            try
            {
                string sql = "DELETE FROM bu_model_cache WHERE id=@id;";
                var parameters = new DynamicParameters();
                parameters.Add("id", id);
                using (SQLiteConnection _connection = new SQLiteConnection(DBHelper.SelectorConnStr))
                {
                    // False when no row has this id or when the delete fails and is logged.
                    return _connection.Execute(sql, parameters) > 0;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("BuModelCacheDAL", "Delete:" + ex.Message, ex, Model.Enumable.LogType.Error);
                return false;
            }
        }
    }
}
