/*
 * Tells whether NLog has a configuration set, so logging can be skipped until one is.
 */
using NLog;
using NLog.Config;

namespace CyvaVan.Common.Shared.Logger
{
    public static class LoggerHelper
    {
        public static bool CanUseLogger()
        {
            return LogManager.Configuration != null;
        }
    }
}
