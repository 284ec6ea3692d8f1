/*
 * Replaces SolidWorks name strings in a saved model file with fixed neutral text and rewrites the
 * whole file in place; a missing path is reported on the console and returns false.
 */
using System;
using System.Text.RegularExpressions;
using System.IO;


namespace Auto3dBuilderServer.core.function
{
    /// <summary>
    /// 去除模型的SW信息
    /// </summary>
    class ReplaceSW
    {
        /// <summary>
        /// 去除SW特征信息
        /// </summary>
        public bool removeSW(string path)
        {
            if (!File.Exists(path))
            {
                Console.WriteLine("路径不存在");
                return false;
            }
            string inText = File.ReadAllText(path);//读取需要修改的文件
            // Longer patterns run first, so the version suffix and the full names are replaced
            // whole before the short prefix catches any truncated remains; every pattern is
            // case-sensitive.
            inText = Regex.Replace(inText, "SolidWorks 2012", "cadmodels.example");
            inText = Regex.Replace(inText, "SolidWorks", "cadmodels.example");
            inText = Regex.Replace(inText, "SLDWORKS", "cadmodels.example");
            inText = Regex.Replace(inText, "SolidWor", "cadmodels.example");
            inText = Regex.Replace(inText, "SwSTEP", "STEP");
            inText = Regex.Replace(inText, "SwIFC", "IFC");
            File.WriteAllText(path, inText);
            return true;
        }
    }
}
