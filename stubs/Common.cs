// Stand-in for the platform's framework (BrariVan.Utility.Common and its Logging), which can't be had here.
// Each log call writes one line to standard error.
using System;

namespace BrariVan.Utility.Common
{
    public static class ValueUtility
    {
        public static bool IsEmptyOrNullString(string value)
        {
            return String.IsNullOrEmpty(value);
        }

        public static bool IsNotEmptyOrNullString(string value)
        {
            return !String.IsNullOrEmpty(value);
        }
    }

    /// <summary>
    /// Started by Log.TraceIn; Log.TraceOut reads how long it ran.
    /// </summary>
    public class Stopwatch
    {
        private readonly System.Diagnostics.Stopwatch _watch = System.Diagnostics.Stopwatch.StartNew();

        public long ElapsedMilliseconds
        {
            get
            {
                return _watch.ElapsedMilliseconds;
            }
        }
    }
}

namespace BrariVan.Utility.Common.Logging
{
    public class LoggingCategory
    {
        private readonly string _name;

        public LoggingCategory(string name)
        {
            _name = name;
        }

        public override string ToString()
        {
            return _name;
        }
    }

    public static class Log
    {
        public static Stopwatch TraceIn(LoggingCategory category)
        {
            Write("TRACE", category, "in");
            return new Stopwatch();
        }

        public static void TraceOut(LoggingCategory category, Stopwatch trackId)
        {
            Write("TRACE", category, "out after " + trackId.ElapsedMilliseconds + " ms");
        }

        public static void Error(LoggingCategory category, Exception exception)
        {
            Write("ERROR", category, exception.GetType().Name + ": " + exception.Message);
        }

        public static void Warn(LoggingCategory category, string message)
        {
            Write("WARN", category, message);
        }

        private static void Write(string level, LoggingCategory category, string message)
        {
            Console.Error.WriteLine(level + " [" + category + "] " + message.ReplaceLineEndings(" "));
        }
    }
}
