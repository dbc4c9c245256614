using CyvaVan.Common.Shared.Logger;
using NLog;

namespace CyvaVan.Common.Shared.Extensions
{
    public static class LoggerExt
    {
        /// <summary>
        /// A logger named after the caller's type.
        /// </summary>
        public static ILog CreateLogger(this object source)
        {
            return new LoggerAdapter(LogManager.GetLogger(source.GetType().FullName));
        }

        public static ILog CreateLogger<T>(this object source)
        {
            return new LoggerAdapter(LogManager.GetLogger(typeof(T).FullName));
        }
    }
}
