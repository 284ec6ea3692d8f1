/*
 * Reports how many bytes of private memory a process, found by its id, is using.
 */
using AlnoTo.Extend;
using System.Diagnostics;

namespace Auto3dBuilderServer.core.function
{
    class DetectMemory
    {
        // 检测程序内存
        public long CurrentMemory(int processId)
        {
            // Throws if no running process has this id.
            Process process = Process.GetProcessById(processId);
            long totalBytesOfMemoryUsed = process.PrivateMemorySize64;
            return totalBytesOfMemoryUsed;

        }
    }
}
