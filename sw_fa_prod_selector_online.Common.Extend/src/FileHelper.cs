/*
 * Wraps System.IO calls for files under the program's folder. Deletions do nothing when the target
 * is missing. GetFiles lists a named folder recursively and is what CommonHelper.CacheFileDelete
 * walks to find old cache files.
 */
using System;
using System.IO;

namespace sw_fa_prod_selector_online.Common.Extend
{
    public class FileHelper
    {
        private static readonly ProgramPathHelper _programPathHelper = new ProgramPathHelper();

        public static void FileDelete(string path)
        {
            if (File.Exists(path)) File.Delete(path);
        }

        public static bool FileExistsWithBool(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// Every file below the program's folder of that name; null when the folder is missing.
        /// </summary>
        public static string[] GetFiles(string folder)
        {
            var path = Path.Combine(_programPathHelper.GetProgramPath(), folder);
            // A missing folder gives null rather than an empty array, and CacheFileDelete reads
            // null as nothing to delete.
            return Directory.Exists(path) ? Directory.GetFiles(path, "*", SearchOption.AllDirectories) : null;
        }

        public static void DirectoryDelete(string path)
        {
            if (Directory.Exists(path)) Directory.Delete(path, true);
        }
    }
}
