/*
 * Reads the plug base record (merchant id, name, logo, about text, icon, website, feedback and
 * terms of service) from sw_plug_base over a fresh connection, logging errors instead of throwing.
 */
using Dapper;
using sw_fa_prod_selector_online.Common.Extend;
using sw_fa_prod_selector_online.DAL.DB;
using sw_fa_prod_selector_online.Model.Selector;
using System;
using System.Data.SQLite;

namespace sw_fa_prod_selector_online.DAL.Selector
{
    public class PlugBaseDAL
    {
        public PlugBase Get()
        {
            using (SQLiteConnection _connection = new SQLiteConnection(DBHelper.SelectorConnStr))
            {
                try
                {
                    _connection.Open();
                    // LIMIT 1 with no ORDER BY takes whichever row SQLite returns first if the
                    // table holds several.
                    string sql = "SELECT id AS Id, merchant_id AS MerchantId, name AS Name, logo AS Logo, about AS About, icon AS Icon, official_website AS OfficialWebsite, feedback AS Feedback, terms_of_service AS TermsOfService FROM sw_plug_base limit 1;";
                    return _connection.QueryFirstOrDefault<PlugBase>(sql);
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog("PlugBaseDAL", "Get:" + ex.Message, ex, Model.Enumable.LogType.Error);
                }
                // Reached only after a logged exception; an empty table yields null from
                // QueryFirstOrDefault.
                return null;
            }
        }
    }
}
