// Stand-in for the BgLink client library's logger: appends timestamped lines to the log file.
using System;
using System.IO;

namespace BgLink2APIInternal
{
    public class Logger
    {
        private readonly string logFile;
        private readonly string name;

        public Logger(string logFile, string name)
        {
            this.logFile = logFile;
            this.name = name;
        }

        public void Trace(string message)
        {
            File.AppendAllText(logFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + name + ": " + message + Environment.NewLine);
        }
    }
}
