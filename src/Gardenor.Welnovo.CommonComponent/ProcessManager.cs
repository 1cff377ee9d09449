using System.Diagnostics;
using System.Threading;

namespace Gardenor.Welnovo.CommonComponent
{
    /// <summary>
    /// 进程管理
    /// </summary>
    public sealed class ProcessManager
    {
        /// <summary>
        /// 打开进程
        /// </summary>
        /// <param name="path"></param>
        /// <param name="param"></param>
        public static void StartProcess(string path,string param)
        {
            // Goes through the shell, so documents and URLs open in their associated application,
            // not only executables.
            Process.Start(path,param);
        }

        /// <summary>
        /// 打开进程
        /// </summary>
        /// <param name="path"></param>
        public static void StartProcess(string path)
        {
            Process.Start(path);
        }

        /// <summary>
        /// 以隐藏窗口打开进程
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="arguments"></param>
        public static void StartProcessForConsole(string fileName, string arguments)
        {
            // Hidden only takes effect if the started program honours the shell's show-window
            // request.
            Process.Start(GetProcessStartInfo(fileName, arguments));
        }

        /// <summary>
        /// 启动并等待进程结束
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="arguments"></param>
        public static void StartProcessForConsoleWaitForExit(string fileName, string arguments)
        {
            Process process = Process.Start(GetProcessStartInfo(fileName, arguments));
            // Blocks the calling thread with no timeout; calling from the UI thread freezes it
            // until the child exits. A shell start that an already running application handles
            // returns no process, and there is nothing to wait for.
            process?.WaitForExit();
        }
        /// <summary>
        /// 关闭进程
        /// </summary>
        /// <param name="name"></param>
        public static void StopProcess(string name)
        {
            // Matches the process name without the ".exe" extension and is case-sensitive; every
            // matching process is killed.
            Process[] processList = Process.GetProcesses();
            foreach (Process process in processList)
            {
                if (process.ProcessName == name)
                {
                    process.Kill();
                    // Kill does not wait for exit, so the one-second pause gives each process time
                    // to end before the next one is handled.
                    Thread.Sleep(1000);
                    process.Dispose();
                }
            }
        }
        /// <summary>
        /// 判断进程是否在运行
        /// </summary>
        /// <param name="name"></param>
        public static bool IsStartedProcess(string name)
        {
            // Process objects from GetProcesses are not disposed here.
            Process[] processList = Process.GetProcesses();
            foreach (Process process in processList)
            {
                if (process.ProcessName == name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 获取进程信息
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="arguments"></param>
        /// <returns></returns>
        private static ProcessStartInfo GetProcessStartInfo(string fileName, string arguments)
        {
            ProcessStartInfo pStartInfo = new ProcessStartInfo();
            {
                // Shell execution is needed for WindowStyle to be passed to the started program.
                pStartInfo.UseShellExecute = true;
                pStartInfo.FileName = fileName;
                pStartInfo.Arguments = arguments;
                pStartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            }
            return pStartInfo;
        }
    }
}
