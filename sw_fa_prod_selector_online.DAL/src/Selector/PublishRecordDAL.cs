/*
 * Reads one publish record (merchant id, apply id, version, description and creation time) from
 * sw_plug_publish_record over a fresh connection, logging errors instead of throwing.
 */
using Dapper;
using sw_fa_prod_selector_online.Common.Extend;
using sw_fa_prod_selector_online.DAL.DB;
using sw_fa_prod_selector_online.Model.Selector;
using System;
using System.Data.SQLite;

namespace sw_fa_prod_selector_online.DAL.Selector
{
    public class PublishRecordDAL
    {
        public PublishRecord Get()
        {
            using (SQLiteConnection _connection = new SQLiteConnection(DBHelper.SelectorConnStr))
            {
                try
                {
                    _connection.Open();
                    // LIMIT 1 with no ORDER BY returns whichever row SQLite yields first, not
                    // necessarily the newest.
                    string sql = "SELECT id AS Id, merchant_id AS MerchantId, apply_id AS ApplyId, version AS Version, description AS Description, create_time AS CreateTime FROM sw_plug_publish_record limit 1;";
                    return _connection.QueryFirstOrDefault<PublishRecord>(sql);
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog("PublishRecordDAL", "Get:" + ex.Message, ex, Model.Enumable.LogType.Error);
                }
                // Reached only after a logged exception; an empty table yields null from
                // QueryFirstOrDefault.
                return null;
            }
        }
    }
}
