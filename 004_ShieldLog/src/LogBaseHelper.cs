/*
 * Shared sink helpers: a severity threshold test and two tag-prefix formatters.
 */
namespace Shield.Log
{
    public static class LogBaseHelper
    {
        public static bool IsShowLog(LogFilter cur, LogFilter other)
        {
            // With threshold Info, Warning passes (1 <= 2) but Debug is hidden.
            return cur <= other;
        }

        public static string DefaultFormatFunc(string tag, string msg)
        {
            return tag + ": " + msg;
        }

        public static string ConsoleProFormatFunc(string tag, string msg)
        {
            return "#" + tag + "# " + msg;
        }
    }
}
