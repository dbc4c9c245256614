/*
 * Implements ILog by holding one NLog Logger and forwarding every call unchanged to the NLog
 * method with the same name and arguments. Level checks, message formatting and writing to targets
 * all happen inside NLog. This class adds no behaviour of its own and only keeps NLog types out of
 * callers' signatures.
 */
using NLog;
using System;

namespace CyvaVan.Common.Shared.Utils
{
    internal class LoggerAdapter : ILog
    {
        /// <summary>
        /// Set once by the constructor and never reassigned. Every method dereferences it, so an
        /// adapter built with null fails on its first log call rather than at construction.
        /// </summary>
        private Logger log;

        public LoggerAdapter(Logger logger)
        {
            this.log = logger;
        }

        public void Debug(string message)
        {
            this.log.Debug(message);
        }

        public void Debug<T>(T value)
        {
            this.log.Debug<T>(value);
        }

        public void Debug<T>(IFormatProvider formatProvider, T value)
        {
            this.log.Debug<T>(formatProvider, value);
        }

        public void Debug(string message, Exception exception)
        {
            this.log.Debug(message, exception);
        }

        /// <summary>
        /// The args array is handed on as NLog's params array, so a call like Debug("{0} of {1}",
        /// 3, 5) reaches NLog with the same two arguments and renders as "3 of 5".
        /// </summary>
        public void Debug(string message, params object[] args)
        {
            this.log.Debug(message, args);
        }

        public void Trace(string message)
        {
            this.log.Trace(message);
        }

        public void Trace<T>(T value)
        {
            this.log.Trace<T>(value);
        }

        public void Trace<T>(IFormatProvider formatProvider, T value)
        {
            this.log.Trace<T>(formatProvider, value);
        }

        public void Trace(string message, Exception exception)
        {
            this.log.Trace(message, exception);
        }

        public void Trace(string message, params object[] args)
        {
            this.log.Trace(message, args);
        }

        public void Error(string message)
        {
            this.log.Error(message);
        }

        public void Error<T>(T value)
        {
            this.log.Error<T>(value);
        }

        public void Error<T>(IFormatProvider formatProvider, T value)
        {
            this.log.Error<T>(formatProvider, value);
        }

        public void Error(string message, Exception exception)
        {
            this.log.Error(message, exception);
        }

        public void Error(string message, params object[] args)
        {
            this.log.Error(message, args);
        }

        public void Fatal(string message)
        {
            this.log.Fatal(message);
        }

        public void Fatal<T>(T value)
        {
            this.log.Fatal<T>(value);
        }

        public void Fatal<T>(IFormatProvider formatProvider, T value)
        {
            this.log.Fatal<T>(formatProvider, value);
        }

        public void Fatal(string message, Exception exception)
        {
            this.log.Fatal(message, exception);
        }

        public void Fatal(string message, params object[] args)
        {
            this.log.Fatal(message, args);
        }
    }
}
