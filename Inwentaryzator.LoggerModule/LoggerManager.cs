/*
 * Program-wide logger. A single instance adds helpers that tag each message with a level and a
 * channel name before passing it to the inherited write.
 */
using System;

namespace Inwentaryzator.LoggerModule
{
    /// <summary>
    /// The program's logger: the SolmeRix one with the program's channels, writing to the same file.
    /// </summary>
    public class LoggerManager : SolmeRix.LoggerModule.LoggerManager
    {
        /// <summary>
        /// Hides the base Instance, so LoggerManager.Instance yields this subclass; the private
        /// constructor keeps it the only one.
        /// </summary>
        public new static LoggerManager Instance { get; } = new LoggerManager();

        private LoggerManager()
        {
        }

        public void logAppMainError(string message)
        {
            write("ERROR", "MainApp", message);
        }

        public void logTrace(string message)
        {
            write("TRACE", "MainApp", message);
        }

        public void logTimer(string message, long elapsedMilliseconds)
        {
            // E.g. message Load and 125 give "Load: 125 ms" on channel Timer.
            write("TIMER", LoggerChannels.Timer.ToString(), $"{message}: {elapsedMilliseconds} ms");
        }

        public void trace(LoggerChannels channel, string message)
        {
            // tSystem and SYSTEM share one value, so either name may be written.
            write("TRACE", channel.ToString(), message);
        }

        public void info(LoggerChannels channel, string message)
        {
            write("INFO", channel.ToString(), message);
        }

        public void error(LoggerChannels channel, string message)
        {
            write("ERROR", channel.ToString(), message);
        }
    }
}
