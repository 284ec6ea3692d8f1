/*
 * Add-in entry point. The COM registration functions write the host's AddIns and AddInsStartup
 * keys under the class GUID. ConnectToSW fills the cache from local files before creating and
 * showing MainForm, and disconnecting closes that form. Registration reads the mark file too,
 * because the registry title is built from Cache.Mark.
 */
using Microsoft.Win32;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swpublished;
using sw_fa_prod_selector_online.BLL.Selector;
using sw_fa_prod_selector_online.Common.Extend;
using sw_fa_prod_selector_online.Model.Enumable;
using sw_fa_prod_selector_online.Model.Selector;
using sw_fa_prod_selector_online.UI.Forms;
using System;
using System.Runtime.InteropServices;

namespace sw_fa_prod_selector_online.UI
{
    /// <summary>
    /// 插件入口: the class the CAD program loads. Registered by RegAsm under its AddIns keys (see InstallHelper);
    /// on connect it fills the cache from the local files and opens the main window.
    /// </summary>
    [ComVisible(true), Guid("6F0E5A52-3C1B-4E8A-9D4B-2B7C1A9E0F31")]
    public class SwAddin : ISwAddin
    {
        /// <summary>
        /// 标记文件: title "sw-fa-prod-selector-online/" + mark, guid and version of this copy.
        /// </summary>
        public const string MarkFile = "mark.xml";
        /// <summary>
        /// Set by ConnectToSW and cleared by DisconnectFromSW.
        /// </summary>
        public MainForm mainForm;

        public bool ConnectToSW(object ThisSW, int Cookie)
        {
            try
            {
                // Every cache value here is set before MainForm is created.
                Cache.UserId = XmlHelepr.Read("ini.xml", "userId");
                XmlHelepr.ReadMark(MarkFile);
                Cache.PlugBase = new PlugBaseBLL().Get();
                // A missing publish record is replaced by an empty one, so the version fallback
                // below never dereferences null.
                Cache.PublishRecord = new PublishRecordBLL().Get() ?? new PublishRecord();
                Cache.MerchantId = Cache.PlugBase?.MerchantId ?? string.Empty;
                // A version already in the cache is kept; only a blank one takes the publish
                // record's.
                if (string.IsNullOrWhiteSpace(Cache.Version)) Cache.Version = Cache.PublishRecord.Version;
                mainForm = new MainForm((ISldWorks)ThisSW);
                mainForm.Show();
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType().Name, "ConnectToSW:" + ex.Message, ex, LogType.Error);
                // Any failure while loading the cache or opening the window is logged and reported
                // as a failed connection.
                return false;
            }
        }

        public bool DisconnectFromSW()
        {
            // Skips a form the user already closed and disposed; the reference is dropped either
            // way.
            if (mainForm != null && !mainForm.IsDisposed) mainForm.Close();
            mainForm = null;
            return true;
        }

        [ComRegisterFunction]
        public static void RegisterFunction(Type t)
        {
            XmlHelepr.ReadMark(MarkFile);
            // The "B" format gives the braced GUID as the key name,
            // {6F0E5A52-3C1B-4E8A-9D4B-2B7C1A9E0F31} for this class.
            var guid = t.GUID.ToString("B");
            using (var addIn = Registry.LocalMachine.CreateSubKey("SOFTWARE\\SolidWorks\\AddIns\\" + guid))
            {
                addIn.SetValue(null, 0);
                addIn.SetValue("Title", "sw-fa-prod-selector-online/" + Cache.Mark);
            }
            using (var startup = Registry.CurrentUser.CreateSubKey("SOFTWARE\\SolidWorks\\AddInsStartup\\" + guid))
            {
                startup.SetValue(null, 1);
            }
        }

        [ComUnregisterFunction]
        public static void UnregisterFunction(Type t)
        {
            var guid = t.GUID.ToString("B");
            // With throwOnMissingSubKey false, unregistering an add-in whose keys are absent does
            // not throw.
            Registry.LocalMachine.DeleteSubKey("SOFTWARE\\SolidWorks\\AddIns\\" + guid, false);
            Registry.CurrentUser.DeleteSubKey("SOFTWARE\\SolidWorks\\AddInsStartup\\" + guid, false);
        }
    }
}
