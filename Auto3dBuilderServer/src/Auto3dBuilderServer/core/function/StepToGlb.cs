using AlnoTo;
using System;
using System.Diagnostics;
using System.IO;

namespace Auto3dBuilderServer.core.function
{
    class StepToGlb
    {
        /// <summary>
        /// Runs the external converter and waits at most 10 s, then stops it if it still runs. A
        /// failed start or a timeout leaves no output and raises no error. Callers check for the
        /// output file.
        /// </summary>
        public void stepToGlb(string inputPath, string outputPath, CADBuilderConfig config)
        {
            Process converter = new Process();
            // A null occ folder makes the executable resolve relative to the current directory.
            converter.StartInfo.FileName = Path.Combine(config.occ ?? "", "OCC_Data_Exchange.exe");
            converter.StartInfo.Arguments = String.Format("\"{0}\" \"{1}\" 20", inputPath, outputPath);
            converter.StartInfo.UseShellExecute = false;//关闭Shell的使用
            converter.StartInfo.RedirectStandardOutput = true;//重定向标准输出
            converter.StartInfo.RedirectStandardError = true;//重定向错误输出
            converter.StartInfo.CreateNoWindow = true;
            converter.StartInfo.WorkingDirectory = config.occ;
            try
            {
                converter.Start();
            }
            catch (Exception)
            {
                return;
            }
            // The redirected output is read as it comes, so a converter printing much does not
            // block on a full pipe.
            converter.BeginOutputReadLine();
            converter.BeginErrorReadLine();
            if (!converter.WaitForExit(10000))
            {
                try
                {
                    converter.Kill();
                }
                catch (Exception)
                {
                }
            }
            converter.Dispose();
        }
    }
}
