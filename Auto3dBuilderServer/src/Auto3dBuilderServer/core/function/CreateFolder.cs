/*
 * Manages date-named working folders under a base path. creatFilePath builds today's subfolder
 * name from the year, month and day, and makes sure the folder exists. The static helpers delete
 * subfolders: all of them, all but one name, or the given folder itself. DeleteTimeout runs
 * DirectoryDelete on a pool task and waits up to a time limit, logging when the wait runs out; the
 * task itself keeps running afterwards. Failures are logged in DirectoryDelete and per folder in
 * DirectoryDeleteExcept, and are dropped silently in DirectoryDeleteSelf and in
 * DirectoryDeleteExcept's outer handler.
 */
using AlnoTo.Enumable;
using AlnoTo.Extend;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Auto3dBuilderServer.core.function
{
    class CreateFolder
    {
        public string creatFilePath(string filePath)
        {
            // 当天文件夹命名
            string year = DateTime.Now.Year.ToString();
            string month = DateTime.Now.Month.ToString();
            string day = DateTime.Now.Day.ToString();
            // Month and day are not zero-padded, so a single-digit month or day gives a single
            // digit in the name.
            string date = year + "-" + month + "-" + day;
            string newPath = filePath + @"\" + date;

            if (Directory.Exists(newPath))
            {

            }
            else
            {
                //新增当天文件夹
                Directory.CreateDirectory(newPath);
            }
            // The returned value is the full base-plus-date path, not the date name alone.
            return newPath;
            
        }

        /// <summary>
        /// Deletes every subfolder except the one named today; pass the name from creatFilePath so
        /// today's folder is kept. A folder that cannot be deleted is logged and the rest are still
        /// deleted.
        /// </summary>
        public static void DirectoryDeleteExcept(string path, string today)
        {
            try
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(path);
                // 删除子目录
                foreach (DirectoryInfo dir in directoryInfo.GetDirectories())
                {
                    var name = dir.Name;
                    // The comparison is ordinal and case-sensitive.
                    if(name!= today)
                    {
                        DirectoryInfo subDirectoryInfo = new DirectoryInfo(path + @"\" + name);
                        try
                        {
                            // Delete with true removes the folder together with all its contents.
                            subDirectoryInfo.Delete(true);
                        }
                        catch (Exception ex)
                        {
                            LogHelper.WriteLog(typeof(CreateFolder).Name, "删除文件失败：" + subDirectoryInfo.FullName, ex, LogType.Error);
                        }
                    }         
                }
            }
            catch (Exception ex)
            {
            }
        }

        public static void DirectoryDelete(string path)
        {
            try
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(path);
                if (directoryInfo.Exists)
                {
                    // 删除子目录
                    foreach (DirectoryInfo dir in directoryInfo.GetDirectories())
                    {
                        // Only subfolders are removed; files directly inside the path stay. The
                        // try wraps the whole loop, so the first failing folder stops the loop and
                        // the folders after it are kept.
                        dir.Delete(true);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged here, as DeleteTimeout sees only a finished task.
                LogHelper.WriteLog(typeof(CreateFolder).Name, "删除文件失败：" + path, ex, LogType.Error);
            }
        }

        public static void DirectoryDeleteSelf(string path)
        {
            try
            {
                //删除本身目录  不是文件名
                bool exists = Directory.Exists(path);
                if (exists)
                {
                    DirectoryInfo directoryInfo = new DirectoryInfo(path);
                    // The folder is deleted recursively along with everything inside it.
                    directoryInfo.Delete(true);
                }
            }
            catch (Exception ex)
            {
            }
        }

        public void DeleteTimeout(string filePath, int timeoutMilliseconds)
        {
            Task task = Task.Factory.StartNew(() =>
            {
                DirectoryDelete(filePath);
            });
            // Wait returns false when the limit passes first. DirectoryDelete catches its own
            // exceptions, so the only failure seen here is a timeout.
            var deleted = task.Wait(timeoutMilliseconds);
            if (!deleted)
            {
                LogHelper.WriteLog(GetType().Name, "删除文件失败：" + filePath, null, LogType.Error);
            }
        }

    }
}
