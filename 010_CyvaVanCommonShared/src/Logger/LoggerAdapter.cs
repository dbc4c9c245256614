/*
 * Wraps an NLog logger behind ILog and forwards Trace, Debug, Info, Error and Fatal calls at the
 * matching level. Every method calls CheckConfiguration first, so nothing reaches NLog until
 * LoggerHelper.CanUseLogger() returns true; earlier calls throw instead. The generic Error and
 * Fatal overloads also send Exception values through NLog's exception overloads.
 */
using System;
using NLog;

namespace CyvaVan.Common.Shared.Logger
{
    internal class LoggerAdapter : ILog
    {
        /// <summary>
        /// The NLog logger that receives every call; the constructor supplies it and nothing
        /// replaces it.
        /// </summary>
        private readonly NLog.Logger log;

        public LoggerAdapter(NLog.Logger logger)
        {
            this.log = logger;
        }

        public void Debug(string message)
        {
            this.CheckConfiguration();
            this.log.Debug(message);
        }

        public void Debug<T>(T value)
        {
            this.CheckConfiguration();
            this.log.Debug(value);
        }

        public void Debug<T>(IFormatProvider formatProvider, T value)
        {
            this.CheckConfiguration();
            this.log.Debug(formatProvider, value);
        }

        public void Debug(Exception exception, string message)
        {
            this.CheckConfiguration();
            this.log.Debug(exception, message);
        }

        /// <summary>
        /// message is a format string, and NLog fills its placeholders from args.
        /// </summary>
        public void Debug(string message, params object[] args)
        {
            this.CheckConfiguration();
            this.log.Debug(message, args);
        }

        public void Trace(string message)
        {
            this.CheckConfiguration();
            this.log.Trace(message);
        }

        public void Trace<T>(T value)
        {
            this.CheckConfiguration();
            this.log.Trace(value);
        }

        public void Trace<T>(IFormatProvider formatProvider, T value)
        {
            this.CheckConfiguration();
            this.log.Trace(formatProvider, value);
        }

        public void Trace(Exception exception, string message)
        {
            this.CheckConfiguration();
            this.log.Trace(exception, message);
        }

        public void Trace(string message, params object[] args)
        {
            this.CheckConfiguration();
            this.log.Trace(message, args);
        }


        public void Info(string message)
        {
            this.CheckConfiguration();
            this.log.Info(message);
        }

        public void Info<T>(T value)
        {
            this.CheckConfiguration();
            this.log.Info(value);
        }

        public void Info<T>(IFormatProvider formatProvider, T value)
        {
            this.CheckConfiguration();
            this.log.Info(formatProvider, value);
        }

        public void Info(Exception exception, string message)
        {
            this.CheckConfiguration();
            this.log.Info(exception, message);
        }

        public void Info(string message, params object[] args)
        {
            this.CheckConfiguration();
            this.log.Info(message, args);
        }

        public void Error(string message)
        {
            this.CheckConfiguration();
            this.log.Error(message);
        }

        public void Error<T>(IFormatProvider formatProvider, T value)
        {
            this.CheckConfiguration();
            this.log.Error(formatProvider, value);
        }

        /// <summary>
        /// When the value is an Exception at run time, it goes through the exception overload with
        /// the fixed message "-&gt;", so NLog records the exception object itself. Any other value
        /// is logged as a plain value. Example: Error(new IOException()) writes an Error entry that
        /// carries the IOException.
        /// </summary>
        public void Error<T>(T value)
        {
            this.CheckConfiguration();
            var exception = value as Exception;
            if (exception != null)
            {
                this.log.Error(exception, "->");
            }
            else
            {
                this.log.Error(value);
            }
        }

        public void Error(Exception exception, string message)
        {
            this.CheckConfiguration();
            this.log.Error(exception, message);
        }

        public void Error(string message, params object[] args)
        {
            this.CheckConfiguration();
            this.log.Error(message, args);
        }

        public void Fatal(string message)
        {
            this.CheckConfiguration();
            this.log.Fatal(message);
        }

        /// <summary>
        /// Splits values the same way as Error&lt;T&gt;: an Exception goes through the exception
        /// overload with "-&gt;", and anything else is logged as a value at Fatal level.
        /// </summary>
        public void Fatal<T>(T value)
        {
            this.CheckConfiguration();
            var exception = value as Exception;
            if (exception != null)
            {
                this.log.Fatal(exception, "->");
            }
            else
            {
                this.log.Fatal(value);
            }
        }

        public void Fatal<T>(IFormatProvider formatProvider, T value)
        {
            this.CheckConfiguration();
            this.log.Fatal(formatProvider, value);
        }

        public void Fatal(Exception exception, string message)
        {
            this.CheckConfiguration();
            this.log.Fatal(exception, message);
        }

        public void Fatal(string message, params object[] args)
        {
            this.CheckConfiguration();
            this.log.Fatal(message, args);
        }

        /// <summary>
        /// Every public method runs this guard first. It throws a plain Exception when
        /// LoggerHelper.CanUseLogger() returns false, and in that case the NLog call is skipped
        /// entirely.
        /// </summary>
        private void CheckConfiguration()
        {
            if (!LoggerHelper.CanUseLogger())
            {
                throw new Exception("Do not use logger until configuration!");
            }
        }
    }
}
