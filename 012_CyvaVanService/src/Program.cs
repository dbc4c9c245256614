/*
 * Chooses how the service runs. When the process is not interactive, it hands a WindowsService to
 * the Service Control Manager. Otherwise it drives the same object from a console: it reuses the
 * console of a foreground cmd window or creates a new one, starts the service, waits for Enter,
 * stops the service and releases the console. NativeApi supplies the kernel32 and user32 calls
 * this needs.
 */
using System;
using System.Diagnostics;
using System.ServiceProcess;
using Microsoft.Win32;

namespace CyvaVan.Service
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            WindowsService service = new WindowsService();
            
            // UserInteractive is false when the process runs as a Windows service, so this branch
            // covers a start from a shell or a debugger.
            if (Environment.UserInteractive)
            {
                // Attempt to identify host process
                var hWnd = NativeApi.GetForegroundWindow();
                int processId;
                NativeApi.GetWindowThreadProcessId(hWnd, out processId);
                var process = Process.GetProcessById(processId);

                // The name is compared without regard to case. Any foreground process other than
                // cmd gets a new console of its own.
                if (String.Equals(process.ProcessName, "cmd", StringComparison.InvariantCultureIgnoreCase))
                {
                    NativeApi.AttachConsole(process.Id);
                }
                else
                {
                    NativeApi.AllocConsole();
                }

                // Run and wait for Enter key to quit
                service.Start(args);

                Console.WriteLine("Press <Enter> to stop the service");
                Console.ReadLine();
                // ServiceBase.Stop ends in WindowsService.OnStop, the same path the service
                // controller takes.
                service.Stop();

                // and close the console
                NativeApi.FreeConsole();
            }
            else
            {
                ServiceBase.Run(service);
            }
        }
    }
}

namespace Microsoft.Win32
{
    internal static class NativeApi
    {
        [System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool AllocConsole();

        [System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool FreeConsole();

        [System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool AttachConsole(int processId);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();

        [System.Runtime.InteropServices.DllImport("user32.dll", SetLastError = true)]
        public static extern UInt32 GetWindowThreadProcessId(IntPtr windowHandle, out Int32 processId);
    }
}
