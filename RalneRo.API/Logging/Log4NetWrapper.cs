/*
 * Adapts the project's ILogger to one log4net logger. Every member passes its arguments unchanged
 * to the log4net method of the same name.
 */
namespace RalneRo.API.Logging
{
    using System;
    using log4net;

    /// <summary>
    /// ILogger over a log4net logger named after a type.
    /// </summary>
    public class Log4NetWrapper : ILogger
    {
        private readonly ILog _log;

        public Log4NetWrapper(Type type)
        {
            // log4net names the logger after the type's full name, so its level and appenders come
            // from the log4net configuration for that name.
            _log = log4net.LogManager.GetLogger(type);
        }

        public void Debug(object message) { _log.Debug(message); }
        public void DebugFormat(string message, params object[] obj) { _log.DebugFormat(message, obj); }
        public void Debug(object message, Exception exception) { _log.Debug(message, exception); }
        /// <summary>
        /// The Is…Enabled checks let callers skip building a costly message when that level is
        /// turned off.
        /// </summary>
        public bool IsDebugEnabled { get { return _log.IsDebugEnabled; } }

        public void Info(object message) { _log.Info(message); }
        public void InfoFormat(string message, params object[] obj) { _log.InfoFormat(message, obj); }
        public void Info(object message, Exception exception) { _log.Info(message, exception); }
        public bool IsInfoEnabled { get { return _log.IsInfoEnabled; } }

        public void Error(object message) { _log.Error(message); }
        public void ErrorFormat(string message, params object[] obj) { _log.ErrorFormat(message, obj); }
        public void Error(object message, Exception exception) { _log.Error(message, exception); }
        public bool IsErrorEnabled { get { return _log.IsErrorEnabled; } }
    }
}
