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
            Process exep = new Process();
            // A null occ folder makes the executable resolve relative to the current directory.
            exep.StartInfo.FileName = Path.Combine(config.occ ?? "", "OCC_Data_Exchange.exe");
            exep.StartInfo.Arguments = String.Format("\"{0}\" \"{1}\" 20", inputPath, outputPath);
            exep.StartInfo.UseShellExecute = false;//关闭Shell的使用
            exep.StartInfo.RedirectStandardOutput = true;//重定向标准输出
            exep.StartInfo.RedirectStandardError = true;//重定向错误输出
            exep.StartInfo.CreateNoWindow = true;
            exep.StartInfo.WorkingDirectory = config.occ;
            try
            {
                exep.Start();
            }
            catch (Exception)
            {
                return;
            }
            // The redirected output is read as it comes, so a converter printing much does not
            // block on a full pipe.
            exep.BeginOutputReadLine();
            exep.BeginErrorReadLine();
            if (!exep.WaitForExit(10000))
            {
                try
                {
                    exep.Kill();
                }
                catch (Exception)
                {
                }
            }
            exep.Dispose();
        }
    }
}
