namespace RalneRo.API.Logging
{
    using System;

    /// <summary>
    /// Interface für ein Logger-Objekt.  
    /// Siehe auch: Log4NetWrapper
    /// </summary>    
    public interface ILogger
    {
        #region DEBUG

        /// <summary>
        /// Schreibt eine Debugmeldung den Logger.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <example>
        ///   LogManager.GetLogger().Debug("Test 2");
        /// </example>
        void Debug(Object message);

        /// <summary>
        /// Debugs the format.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="obj">The obj.</param>
        void DebugFormat(string message, params object[] obj);

        /// <summary>
        /// Schreibt eine Debugmeldung den Logger.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="exception">The exception.</param>
        /// <example>
        ///   LogManager.GetLogger().Debug("Test 2", new Exception("123"));
        /// </example>
        void Debug(object message, Exception exception);

        /// <summary>
        /// Gibt an, ob Debugmeldungen geschrieben werden.
        /// </summary>
        /// <value><c>true</c> if this instance is debug enabled; otherwise, <c>false</c>.</value>
        /// <example>
        /// if (LogManager.GetLogger().IsDebugEnabled) 
        /// { 
        ///   LogManager.GetLogger().Debug("Debug Message"); 
        /// }
        ///   
        /// </example>
        bool IsDebugEnabled { get; }

        #endregion

        #region Info

        /// <summary>
        /// Schreibt eine Infomeldung den Logger.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <example>
        ///   LogManager.GetLogger().Info("Test 2");
        /// </example>
        void Info(Object message);

        /// <summary>
        /// Infoes the format.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="obj">The obj.</param>
        void InfoFormat(string message, params object[] obj);

        /// <summary>
        /// Schreibt eine Infomeldung den Logger.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="exception">The exception.</param>
        /// <example>
        ///   LogManager.GetLogger().Info("Test 2", new Exception("123"));
        /// </example>
        void Info(object message, Exception exception);

        /// <summary>
        /// Gibt an, ob Infomeldungen geschrieben werden.
        /// </summary>
        /// <value><c>true</c> if this instance is info enabled; otherwise, <c>false</c>.</value>
        /// <example>
        /// if (LogManager.GetLogger().IsInfoEnabled) 
        /// { 
        ///   LogManager.GetLogger().Info("Info Message"); 
        /// }
        /// </example>
        bool IsInfoEnabled { get; }

        #endregion

        #region Error

        /// <summary>
        /// Schreibt eine Errormeldung den Logger.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <example>
        ///   LogManager.GetLogger().Error("Test 2");
        /// </example>
        void Error(Object message);

        /// <summary>
        /// Errors the format.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="obj">The obj.</param>
        void ErrorFormat(string message, params object[] obj);

        /// <summary>
        /// Schreibt eine Errormeldung den Logger.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="exception">The exception.</param>
        /// <example>
        ///   LogManager.GetLogger().Error("Test 2", new Exception("123"));
        /// </example>
        void Error(object message, Exception exception);

        /// <summary>
        /// Gibt an, ob Errormeldungen geschrieben werden.
        /// </summary>
        /// <value><c>true</c> if this instance is error enabled; otherwise, <c>false</c>.</value>
        /// <example>
        /// if (LogManager.GetLogger().IsErrorEnabled) 
        /// { 
        ///   LogManager.GetLogger().Error("Error Message"); 
        /// }
        /// </example>
        bool IsErrorEnabled { get; }

        #endregion

    }
}
