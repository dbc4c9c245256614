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

        /// <summary>
        /// A logger of the given name, for callers that know a name rather than a type.
        /// </summary>
        public static ILog CreateLoggerByName(this object source, string name)
        {
            return new LoggerAdapter(LogManager.GetLogger(name));
        }
    }
}
