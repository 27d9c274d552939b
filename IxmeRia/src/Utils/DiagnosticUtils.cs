/*
 * Gives the library shared diagnostic helpers of two kinds: trace writers that tag each message
 * with the source object's full type name, and log4net helpers that skip logging when no logger is
 * supplied. Every trace method is marked Conditional("TRACE"), so the compiler removes calls to it
 * from callers built without the TRACE symbol. The three exception tracers and the formatted
 * overload all funnel into TraceInformation(object, string), which writes through
 * System.Diagnostics.Trace.
 */
using System;
using System.Diagnostics;
using log4net;

namespace IxmeRia.Utils
{
    [System.Runtime.InteropServices.ComVisible(false)]
    internal static class DiagnosticUtils
    {
        #region Methods

        /// <summary>
        /// Writes the exception's full ToString text, including the stack trace, unlike the log
        /// helpers below.
        /// </summary>
        [Conditional("TRACE")]
        public static void TraceEventHandlerException(object source, Exception e)
        {
            TraceInformation(source, "Exception in event handler: " + e.ToString());
        }

        [Conditional("TRACE")]
        public static void TraceEventHandlerException(object source, EventArgs eventArgs, Exception e)
        {
            TraceInformation(source, "Exception in event handler: " + e.ToString());
        }

        [Conditional("TRACE")]
        public static void TraceException(object source, Exception e)
        {
            TraceInformation(source, "Exception in event handler: " + e.ToString());
        }

        [Conditional("TRACE")]
        internal static void TraceInformation(object source, string text)
        {
            // For example, a VideoFrameData source with text "x" produces
            // "[IxmeRia.Core.VideoFrameData] x".
            Trace.TraceInformation(CreateTypeName(source) + " " + text);
        }

        [Conditional("TRACE")]
        internal static void TraceInformation(object source, string template, params object[] args)
        {
            // string.Format throws a FormatException if the template refers to more arguments than
            // args supplies.
            TraceInformation(source, string.Format(template, args));
        }

        /// <summary>
        /// Logs only ex.Message, without the stack trace; a null ex throws a NullReferenceException
        /// even though a null log is skipped.
        /// </summary>
        internal static void LogExceptionWarn(ILog log, Exception ex, string strMessage)
        {
            if (log != null)
            {
                log.Warn("Exception " + ex.Message + ". Method " + strMessage);
            }
        }

        internal static void LogExceptionDebug(ILog log, Exception ex, string strMessage)
        {
            if (log != null)
            {
                log.Debug("Exception " + ex.Message + ". Method " + strMessage);
            }
        }

        internal static void LogWarn(ILog log, string strMessage)
        {
            if (log != null)
            {
                log.Warn(strMessage);
            }
        }
        internal static void LogDebug(ILog log, string strMessage)
        {
            if (log != null)
            {
                log.Debug(strMessage);
            }
        }

        #endregion Methods

        #region Utility Methods

        private static string CreateTypeName(object source)
        {
            if (source != null)
            {
                return string.Format("[{0}]", source.GetType().FullName);
            }
            else
            {
                // A null source still gets a bracketed placeholder, so every message keeps the
                // same prefix shape.
                return "[-----]";
            }
        }
        #endregion
    }
}
