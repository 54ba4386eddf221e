// Stand-in for Mono.Android's Android.Util (logging and common patterns; DisplayMetrics, TypedValue
// and friends are in Android.Util.Metrics.cs, area "views"). Log lines go to standard error in
// logcat's "D/tag: message" form.
using System;

namespace Android.Util
{
    /// <summary>
    /// Log levels.
    /// </summary>
    public enum LogPriority
    {
        /// <summary>Verbose.</summary>
        Verbose = 2,

        /// <summary>Debug.</summary>
        Debug = 3,

        /// <summary>Info.</summary>
        Info = 4,

        /// <summary>Warning.</summary>
        Warn = 5,

        /// <summary>Error.</summary>
        Error = 6,

        /// <summary>Assert.</summary>
        Assert = 7,
    }

    /// <summary>
    /// The system log (android.util.Log).
    /// </summary>
    public static partial class Log
    {
        /// <summary>
        /// Logs a debug message; returns the number of chars written.
        /// </summary>
        public static int Debug(string tag, string msg)
        {
            return Write('D', tag, msg);
        }

        /// <summary>
        /// Logs an info message; returns the number of chars written.
        /// </summary>
        public static int Info(string tag, string msg)
        {
            return Write('I', tag, msg);
        }

        /// <summary>
        /// Logs an error message; returns the number of chars written.
        /// </summary>
        public static int Error(string tag, string msg)
        {
            return Write('E', tag, msg);
        }

        /// <summary>
        /// Whether messages of <paramref name="level"/> are logged for <paramref name="tag"/>
        /// (Info and above, Android's default).
        /// </summary>
        public static bool IsLoggable(string tag, LogPriority level)
        {
            return level >= LogPriority.Info;
        }

        private static int Write(char level, string tag, string msg)
        {
            var line = $"{level}/{tag}: {msg}";
            Console.Error.WriteLine(line);
            return line.Length;
        }
    }

    /// <summary>
    /// Common text patterns (android.util.Patterns).
    /// </summary>
    public static partial class Patterns
    {
        /// <summary>
        /// An e-mail address.
        /// </summary>
        public static readonly Java.Util.Regex.Pattern EmailAddress = Java.Util.Regex.Pattern.Compile(
            "[a-zA-Z0-9+._%\\-]{1,256}\\@[a-zA-Z0-9][a-zA-Z0-9\\-]{0,64}(\\.[a-zA-Z0-9][a-zA-Z0-9\\-]{0,25})+");
    }
}
