/*
 * Starts the program directly, not through the shell, and with no window, so no console appears
 * while reg.exe exports. The calling thread stays blocked until the process exits.
 */
using System.Diagnostics;

namespace MvaAppNetFrameworkShared.Services
{
    public class ProcessHandler : IProcessHandler
    {
        public bool StartAndWait(string fileName, string arguments)
        {
            var startInfo = new ProcessStartInfo(fileName, arguments)
            {
                UseShellExecute = false,
                CreateNoWindow = true
            };

            using (var process = Process.Start(startInfo))
            {
                process.WaitForExit();
                return process.ExitCode == 0;
            }
        }
    }
}
