namespace RalneRo.API.Logging
{
    using System;
    using System.Diagnostics;

    public static class LogManager
    {
        /// <summary>
        /// Gets the logger.
        /// </summary>
        /// <returns></returns>
        public static ILogger GetLogger()
        {
            var trace = new StackTrace();
            // Frame 0 is GetLogger itself and frame 1 is its caller, so the logger is named after
            // the calling class. A helper wrapping this call would name the helper's class
            // instead.
            StackFrame frame = trace.GetFrame(1);
            return new Log4NetWrapper(frame.GetMethod().DeclaringType);
        }

        /// <summary>
        /// Gets the logger.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        public static ILogger GetLogger(Type type)
        {
            return new Log4NetWrapper(type);
        }
    }
}
