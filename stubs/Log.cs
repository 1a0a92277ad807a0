// Stand-in for SmartFrame's logging, which no registry serves: each exception is appended,
// with its time, to error.log beside the program.
using System;
using System.IO;

namespace SmartFrame.Common.Log
{
    public interface ILogger
    {
        void WriteException(Exception ex);
    }

    public static class LoggerFactory
    {
        public static ILogger GetInstance()
        {
            return new FileLogger();
        }
    }

    internal class FileLogger : ILogger
    {
        public void WriteException(Exception ex)
        {
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "error.log"), DateTime.Now + " " + ex + Environment.NewLine);
        }
    }
}
