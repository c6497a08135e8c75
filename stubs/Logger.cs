// Stand-in for the Calranex.Utility library: a file logger and the string helpers the program calls.
using System;
using System.IO;

namespace Calranex.Utility
{
    public static class Logger
    {
        private static readonly object _lock = new object();
        private static StreamWriter _writer;

        public static bool DebugMode { get; set; }
        public static int ErrorCount { get; private set; }
        public static int WarningCount { get; private set; }
        public static string CurrentLogFileName { get; private set; }

        /// <summary>
        /// Writes one line. Lines starting "(error)" or "(warning)" are counted unless skipCounter is set;
        /// debugOnly lines are written only in DebugMode. The file is written through at once, so flushNow adds nothing.
        /// </summary>
        public static void Log(string pText, bool writeToLogFile = true, bool writeToScreen = false, bool includeInEmailErrorReport = false,
            bool debugOnly = false, bool skipCounter = false, bool flushNow = false, bool writeToDebugger = false)
        {
            if (debugOnly && !DebugMode) return;
            pText = pText ?? "";
            lock (_lock)
            {
                if (!skipCounter)
                {
                    if (pText.StartsWith("(error)", StringComparison.OrdinalIgnoreCase)) ErrorCount++;
                    else if (pText.StartsWith("(warning)", StringComparison.OrdinalIgnoreCase)) WarningCount++;
                }
                var line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + pText;
                if (writeToScreen) Console.WriteLine(line);
                if (writeToDebugger) System.Diagnostics.Debug.WriteLine(line);
                if (!writeToLogFile) return;
                if (_writer == null)
                {
                    var folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");
                    Directory.CreateDirectory(folder);
                    CurrentLogFileName = Path.Combine(folder, "ConnectionMessageShuttle_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".log");
                    _writer = new StreamWriter(CurrentLogFileName, true) { AutoFlush = true };
                }
                _writer.WriteLine(line);
            }
        }

        public static void LogMethodEntry(string pMethodName, object pClass)
        {
            Log("[debug] Entering " + pMethodName + " in " + (pClass is string ? pClass : pClass?.GetType().Name), true, false, false, true);
        }

        public static void FlushLogging()
        {
            lock (_lock) _writer?.Flush();
        }

        /// <summary>Closes the log file; a later Log call starts a new one.</summary>
        public static void StopLogging()
        {
            lock (_lock)
            {
                _writer?.Dispose();
                _writer = null;
            }
        }
    }

    public static class StringExtensions
    {
        /// <summary>The number in the string, or 0 when it holds none.</summary>
        public static int ToInt(this string pValue)
        {
            int result;
            return int.TryParse(pValue, out result) ? result : 0;
        }

        /// <summary>True for "true", "1", "yes" and "y", whatever their case.</summary>
        public static bool ToBool(this string pValue)
        {
            switch ((pValue ?? "").Trim().ToLowerInvariant())
            {
                case "true": case "1": case "yes": case "y": return true;
                default: return false;
            }
        }
    }
}
