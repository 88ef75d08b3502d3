using System;
using System.IO;

namespace SolmeRix.LoggerModule
{
    /// <summary>
    /// Appends timestamped lines with level and channel to the log file in the program's data folder.
    /// </summary>
    public class LoggerManager
    {
        private static readonly object fileLock = new object();

        public static LoggerManager Instance { get; } = new LoggerManager();

        protected LoggerManager()
        {
        }

        public string LogFileName { get; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Inwentaryzator", "inwentaryzator.log");

        public void logAppMainException(Exception ex)
        {
            write("EXCEPTION", LoggerChannels.MainApp.ToString(), ex.ToString());
        }

        protected void write(string level, string channel, string message)
        {
            var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{level}] [{channel}] {message}{Environment.NewLine}";
            try
            {
                lock (fileLock)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(LogFileName));
                    File.AppendAllText(LogFileName, line);
                }
            }
            catch (Exception)
            {
                // A log that cannot be written must not stop the program.
            }
        }
    }
}
