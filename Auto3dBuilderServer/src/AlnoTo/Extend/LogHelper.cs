/*
 * Appends timestamped entries to a log file for each day, kept in a Logs folder next to the
 * running assembly. ProgramPathHelper supplies that folder's location.
 */
using System;
using System.IO;
using System.Text;
using AlnoTo.Enumable;

namespace AlnoTo.Extend
{
    public class LogHelper
    {
        private static readonly ProgramPathHelper _programPathHelper = new ProgramPathHelper();
        public static void WriteLog(String className, String msg, Exception ex = null, LogType logtype = LogType.Error)
        {
            try
            {
                var path = Path.Combine(_programPathHelper.GetProgramPath(), "Logs");
                Directory.CreateDirectory(path);
                var time = DateTime.Today;
                // The file is named yyyyMMdd.log from the local date and opened for appending, so
                // entries pile up through the day. FileShare.Read lets other readers open the file
                // while it is being written.
                using (FileStream fs = new FileStream(Path.Combine(path, time.ToString("yyyyMMdd") + ".log"), FileMode.Append, FileAccess.Write, FileShare.Read))
                {
                    using (StreamWriter wr = new StreamWriter(fs, Encoding.UTF8))
                    {
                        // The blank line separates entries. Only the stack trace of an exception
                        // is written; its message is not.
                        wr.WriteLine();
                        wr.WriteLine($"{DateTime.Now} - {logtype} - {className} - Message:{msg}");
                        if (ex != null)
                        {
                            wr.WriteLine("StackTrace:" + ex.StackTrace);
                        }
                        wr.Flush();
                    }
                }
            }
            catch (Exception) { }
        }
    }
}
