// Stand-in for the Java analytics report helper: appends each row (table, data, force) to infoc.log.
using System.IO;
using UnityEngine;

namespace Android
{
    public static class ReportHelper
    {
        public static void report(string table, string data, bool force)
        {
            File.AppendAllText(Path.Combine(Application.persistentDataPath, "infoc.log"), table + "\t" + data + "\t" + force + "\n");
        }
    }
}
