/*
 * Returns the folder holding the assembly that defines this object's type. CommonHelper.GetConfig
 * uses it to locate App.config, and the update check uses it to find the Update folder.
 */
using System;
using System.IO;
using System.Linq;

namespace sw_fa_prod_selector_online.Common.Extend {
    public class ProgramPathHelper {
        /// <summary>
        /// 获取本程序路径
        /// </summary>
        /// <returns></returns>
        public string GetProgramPath() {
            // Drops the last path segment, e.g. C:\a\b\x.dll gives C:\a\b.
            string[] segments = GetType().Assembly.Location.Split('\\', Path.DirectorySeparatorChar);
            segments = segments.Take(segments.Count() - 1).ToArray();
            string path = string.Empty;
            for (int loop = 0; loop < segments.Length; loop++) {
                // Segments are rejoined with the platform separator, so backslashes become that
                // separator on other systems.
                path += segments[loop] + Path.DirectorySeparatorChar;
            }
            // Removes the separator the loop added after the last segment.
            return path.TrimEnd(Path.DirectorySeparatorChar);
        }
    }
}
