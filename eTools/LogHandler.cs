/*
 * Appends timestamped lines to a log file and can echo them to the console. The static properties
 * have to be set first, and the API controllers do this in their constructors.
 */
using System;
using System.IO;

namespace eTools.Helper.BusinessLogic
{
    public static class LogHandler
    {
        private static readonly object _lock = new object();
        public static string LogPath { get; set; }
        public static string filename { get; set; }
        public static bool enablelogging { get; set; }
        public static bool EventLogger { get; set; }

        public static void WriteLogs(string message)
        {
            // When logging is off, nothing is written and nothing is echoed to the console either.
            if (!enablelogging)
                return;
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + message;
            // The lock keeps appends from threads in this process from overlapping in the file.
            lock (_lock)
            {
                // Does nothing if the folder already exists. A null LogPath throws here, inside
                // the lock.
                Directory.CreateDirectory(LogPath);
                File.AppendAllText(Path.Combine(LogPath, filename), line + Environment.NewLine);
            }
            if (EventLogger)
                Console.WriteLine(line);
        }
    }
}
