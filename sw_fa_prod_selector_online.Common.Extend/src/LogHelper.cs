/*
 * Appends log entries to a daily file in a Logs folder under the program path. For Error entries
 * it also sends the message to the server through APIHelper.SaveLogAsync in a background task.
 * WriteLog swallows any exception, so logging does not throw into its callers. LogFileDelete
 * removes log files created more than 30 days ago.
 */
using System;
using System.Threading.Tasks;
using System.IO;
using System.Text;
using sw_fa_prod_selector_online.Model.Enumable;

namespace sw_fa_prod_selector_online.Common.Extend {
    public class LogHelper {
        private static readonly ProgramPathHelper _programPathHelper = new ProgramPathHelper();
        /// <summary>
        /// 写入日志
        /// </summary>
        /// <param name="className"></param>
        /// <param name="msg"></param>
        public static void WriteLog(string className, string msg, Exception ex = null, LogType logtype = LogType.Error) {
            try {
                var logPath = Path.Combine(_programPathHelper.GetProgramPath(), "Logs");
                Directory.CreateDirectory(logPath);
                var today = DateTime.Today;
                // One file per day named by today's yyyyMMdd; Append creates it when missing, and
                // FileShare.Read lets others read it during the write.
                using (var fs = new FileStream(Path.Combine(logPath, today.ToString("yyyyMMdd") + ".log"), FileMode.Append, FileAccess.Write, FileShare.Read)) {
                    using (StreamWriter sw = new StreamWriter(fs, Encoding.UTF8)) {
                        // The blank line separates entries.
                        sw.WriteLine();
                        sw.WriteLine($"{Cache.Version} - {DateTime.Now} - {logtype} - {className} - Message:{msg}");
                        if (ex != null) {
                            sw.WriteLine($"StackTrace:{ex.StackTrace}");
                            if (ex.InnerException != null) {
                                sw.WriteLine($"InnerException:{ex.InnerException.Message} ------>InnerException.StackTrace:{ex.InnerException.StackTrace}");
                            }
                        }
                        sw.Flush();
                    }
                }
                // Only Error entries are uploaded. The task is not awaited, so its failures are
                // not caught here. It sends the inner exception's stack trace when there is one,
                // otherwise ex.ToString() or an empty string.
                if (logtype == LogType.Error) {
                    Task.Run(async () => {
                        await APIHelper.SaveLogAsync(Cache.UserId, (int)PlugSource.OnlineSW, Cache.PublishRecord?.Id, (int)LogSource.Plug, $"v{Cache.Version}-{msg}---InnerExceptionMsg:{ex?.InnerException?.Message}", ex?.InnerException == null ? ex?.ToString() ?? string.Empty : ex.InnerException.StackTrace?.ToString());
                    });
                }
            } catch {
            }
        }
        /// <summary>
        /// 日志清除
        /// </summary>
        public static void LogFileDelete() {
            try {
                var fileList = FileHelper.GetFiles("Logs");
                if (fileList != null) {
                    for (int i = 0; i < fileList.Length; i++) {
                        FileInfo info = new FileInfo(fileList[i]);
                        // Days counts whole days: a file 30 days and 23 hours old gives 30 and is
                        // kept; deletion starts at 31 full days.
                        if ((DateTime.Now - info.CreationTime).Days > 30) {
                            FileHelper.FileDelete(fileList[i]);
                        }
                    }
                }
            } catch (Exception ex) {
                WriteLog("FileHelper", "LogFileDelete：" + ex.Message, ex);
            }
        }
    }
}
