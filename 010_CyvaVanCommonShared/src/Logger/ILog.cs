/*
 * Logging contract with five severity levels (Trace, Debug, Info, Error and Fatal). Each level
 * offers the same five overloads: a plain message, a generic value, a generic value with a format
 * provider, an exception with a message, and a message followed by arguments.
 */
using System;

namespace CyvaVan.Common.Shared.Logger
{
    public interface ILog
    {
        #region Tracing

        void Trace(String message);

        void Trace<T>(T value);

        /// <summary>
        /// The format provider lets the caller choose culture-specific formatting of the value,
        /// such as the decimal separator.
        /// </summary>
        void Trace<T>(IFormatProvider formatProvider, T value);

        /// <summary>
        /// Pairs an exception with a message so both can be logged together.
        /// </summary>
        void Trace(Exception exception, String message);

        /// <summary>
        /// Through params, callers may pass any number of trailing arguments, including none.
        /// </summary>
        void Trace(String message, params Object[] args);

        #endregion Tracing

        #region Debug

        void Debug(String message);

        void Debug<T>(T value);

        void Debug<T>(IFormatProvider formatProvider, T value);

        void Debug(Exception exception, String message);

        void Debug(String message, params Object[] args);

        #endregion Debug

        #region Info

        void Info(String message);

        void Info<T>(T value);

        void Info<T>(IFormatProvider formatProvider, T value);

        void Info(Exception exception, String message);

        void Info(String message, params Object[] args);

        #endregion Info

        #region Errors

        void Error(String message);

        void Error<T>(T value);

        void Error<T>(IFormatProvider formatProvider, T value);

        void Error(Exception exception, String message);

        void Error(String message, params Object[] args);

        #endregion Errors

        #region Fatal

        void Fatal(String message);

        void Fatal<T>(T value);

        void Fatal<T>(IFormatProvider formatProvider, T value);

        void Fatal(Exception exception, String message);

        void Fatal(String message, params Object[] args);

        #endregion Fatal
    }
}
