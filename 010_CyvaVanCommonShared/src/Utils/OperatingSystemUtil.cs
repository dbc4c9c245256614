/*
 * Starts a file through Process.Start and schedules a machine shutdown.
 */
using System;
using System.Diagnostics;

namespace CyvaVan.Common.Shared.Utils
{
    public static class OperatingSystemUtil
    {
        /// <summary>
        /// Any exception from starting the process returns false instead of propagating.
        /// </summary>
        public static bool TryRunFile(string filePath)
        {
            try
            {
                System.Diagnostics.Process.Start(filePath);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public static void ShutdownPC(int? delaySeconds)
        {
            // A null delay becomes 0. shutdown /s /t N shuts the machine down after N seconds, and
            // no console window is shown.
            var delay = delaySeconds ?? 0;
            string hibernate = string.Format("/s /t {0}", delay);
            System.Diagnostics.Process.Start(new ProcessStartInfo("shutdown", hibernate) { CreateNoWindow = true, UseShellExecute = false });
        }
    }
}
