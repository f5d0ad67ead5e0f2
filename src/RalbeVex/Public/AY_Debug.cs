using UnityEngine;

namespace RalbeVex.Public {
	/// <summary>
	/// Debug class.
	/// </summary>
    public class AY_Debug {
        /// <summary>
        /// Defaults to false, so nothing reaches the Unity console until SetLogEnable(true) is
        /// called once at startup.
        /// </summary>
        private static bool logEnable;

        public AY_Debug() { }

        /// <summary>
        /// Sets the log enable.
        /// </summary>
        /// <param name="isEnable">If set to <c>true</c> is enable.</param>
        public static void SetLogEnable(bool isEnable) {
            // One switch covers messages, warnings and errors alike, and it applies app-wide
            // because the field is static.
            logEnable = isEnable;
        }

        /// <summary>
        /// Log the specified message.
        /// </summary>
        /// <param name="message">Message.</param>
        public static void Log(object message) {
            Log(message, null);
        }

        /// <summary>
        /// Log the specified message and context.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="context">Context.</param>
        public static void Log(object message, Object context) {
            // When logging is off, the message is dropped without ever reaching Debug.Log.
            if (logEnable) {
                Debug.Log(message, context);
            }
        }

        /// <summary>
        /// Logs the format.
        /// </summary>
        /// <param name="format">Format.</param>
        /// <param name="args">Arguments.</param>
        public static void LogFormat(string format, params object[] args) {
            // string.Format runs before the logEnable check, so a bad format string still throws
            // even when logging is off, and the formatting cost is paid either way.
            Log(string.Format(format, args));
        }

        /// <summary>
        /// Logs the format.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="format">Format.</param>
        /// <param name="args">Arguments.</param>
        public static void LogFormat(Object context, string format, params object[] args) {
            Log(string.Format(format, args), context);
        }

        /// <summary>
        /// Logs the error.
        /// </summary>
        /// <param name="message">Message.</param>
        public static void LogError(object message) {
            LogError(message, null);
        }

        /// <summary>
        /// Logs the error.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="context">Context.</param>
        public static void LogError(object message, Object context) {
            // Errors are silenced by the same flag as ordinary messages, so a disabled build shows
            // no errors in the console.
            if (logEnable) {
                Debug.LogError(message, context);
            }
        }

        /// <summary>
        /// Logs the error format.
        /// </summary>
        /// <param name="format">Format.</param>
        /// <param name="args">Arguments.</param>
        public static void LogErrorFormat(string format, params object[] args) {
            // As with LogFormat, the string is formatted even when nothing will be written.
            LogError(string.Format(format, args));
        }

        /// <summary>
        /// Logs the error format.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="format">Format.</param>
        /// <param name="args">Arguments.</param>
        public static void LogErrorFormat(Object context, string format, params object[] args) {
            LogError(string.Format(format, args), context);
        }

        /// <summary>
        /// Logs the warning.
        /// </summary>
        /// <param name="message">Message.</param>
        public static void LogWarning(object message) {
            LogWarning(message, null);
        }

        /// <summary>
        /// Logs the warning.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="context">Context.</param>
        public static void LogWarning(object message, Object context) {
            // Warnings also follow logEnable, with no separate level control.
            if (logEnable) {
                Debug.LogWarning(message, context);
            }
        }

        /// <summary>
        /// Logs the warning format.
        /// </summary>
        /// <param name="format">Format.</param>
        /// <param name="args">Arguments.</param>
        public static void LogWarningFormat(string format, params object[] args) {
            LogWarning(string.Format(format, args));
        }

        /// <summary>
        /// Logs the warning format.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="format">Format.</param>
        /// <param name="args">Arguments.</param>
        public static void LogWarningFormat(Object context, string format, params object[] args) {
            LogWarning(string.Format(format, args), context);
        }
    }
}
