using System.IO;
using System.Linq;

namespace AlnoTo.Extend
{
    /// <summary>
    /// Resolves the folder holding this assembly by trimming the file name from its location.
    /// </summary>
    public class ProgramPathHelper
    {
        /// <summary>
        /// 获取当前运行文件所在路径
        /// </summary>
        /// <returns></returns>
        public string GetProgramPath()
        {
            var runPath = this.GetType().Assembly.Location.Split('\\', Path.DirectorySeparatorChar);
            // Drops the last segment, the assembly file name. For example, C:\a\b\x.dll becomes
            // C:\a\b.
            runPath = runPath.Take(runPath.Count() - 1).ToArray();
            var programPath = string.Empty;
            for (var i = 0; i < runPath.Length; i++)
            {
                programPath += runPath[i] + Path.DirectorySeparatorChar;
            }
            // Each segment was given a trailing separator, so the last one is trimmed off again.
            return programPath.TrimEnd(Path.DirectorySeparatorChar);
        }
    }
}
