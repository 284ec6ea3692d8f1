/*
 * Builds, once at type initialisation, the SQLite connection string for
 * DB/sw-fa-prod-selector-online.db under the program path; the DAL classes here connect through
 * it.
 */
using System.Data.SQLite;
using sw_fa_prod_selector_online.Common.Extend;

namespace sw_fa_prod_selector_online.DAL.DB
{
    public static class DBHelper
    {
        static readonly ProgramPathHelper _programPathHelper = new ProgramPathHelper();
        public static string SelectorConnStr = $"data source={System.IO.Path.Combine(_programPathHelper.GetProgramPath(), "DB", "sw-fa-prod-selector-online.db")};version=3;";
    }
}
