using System;
using System.Collections.Generic;

namespace PAlpha
{
    /// <summary>
    /// The lines logged so far
    /// </summary>
    public class LogEventArgs : EventArgs
    {
        private string[] theLines;

        public LogEventArgs(string[] lines)
        {
            theLines = lines;
        }

        public string[] Lines
        {
            get { return theLines; }
        }
    }

    public delegate void LogEventHandler(object sender, LogEventArgs args);

    /// <summary>
    /// Keeps every line of the emulator's output. LogLine is called from the emulator's reader
    /// threads, and LogEvent is raised on the calling thread.
    /// </summary>
    public class Logger
    {
        public event LogEventHandler LogEvent;

        private List<string> theLines = new List<string>();

        /// <summary>
        /// Add a line and raise LogEvent with all lines so far. The event is raised under the
        /// lock, so the handlers see the snapshots in the order the lines came.
        /// </summary>
        public void LogLine(string line)
        {
            lock (theLines)
            {
                theLines.Add(line);
                if (LogEvent != null)
                    LogEvent(this, new LogEventArgs(theLines.ToArray()));
            }
        }
    }
}
