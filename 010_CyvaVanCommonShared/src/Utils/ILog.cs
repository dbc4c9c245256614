/*
 * Defines the logging contract the rest of the code writes to. It has four severity levels, Debug,
 * Trace, Error and Fatal, and each level offers the same five overloads, so callers never depend
 * on the logging library behind it.
 */
using System;

namespace CyvaVan.Common.Shared.Utils
{
    public interface ILog
    {
        void Debug(string message);
        /// <summary>
        /// Logs a single value of any type and leaves its conversion to text to the implementation.
        /// </summary>
        void Debug<T>(T value);
        void Debug<T>(IFormatProvider formatProvider, T value);
        void Debug(string message, Exception exception);
        void Debug(string message, params object[] args);

        void Trace(string message);
        void Trace<T>(T value);
        void Trace<T>(IFormatProvider formatProvider, T value);
        void Trace(string message, Exception exception);
        void Trace(string message, params object[] args);

        void Error(string message);
        void Error<T>(T value);
        void Error<T>(IFormatProvider formatProvider, T value);
        void Error(string message, Exception exception);
        void Error(string message, params object[] args);

        void Fatal(string message);
        void Fatal<T>(T value);
        void Fatal<T>(IFormatProvider formatProvider, T value);
        void Fatal(string message, Exception exception);
        void Fatal(string message, params object[] args);
    }
}
