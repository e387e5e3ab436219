/*
 * Severity levels ordered from Debug to Exception, and the contract a sink implements for filtered
 * tagged messages and exceptions.
 */
using System;

namespace Shield.Log
{
    public enum LogFilter : int
    {
        Debug = 0,
        Info = 1,
        Warning = 2,
        Error = 3,
        Exception = 4
    }


    public interface LogBase
    {
        LogFilter Filter { get; set; }

        void Log(LogFilter filter, string tag, string format, params object[] args);
        void LogException(Exception ex);
    }
}
