/*
 * Forwards a report to a static Java method: the table name, the encoded data string and a force
 * flag.
 */
using UnityEngine;

namespace Plugins.Platform.Android
{
    public static class InfocForAndroid
    {
        private static readonly AndroidJavaClass _androidJavaClass;

        static InfocForAndroid()
        {
            _androidJavaClass = new
                AndroidJavaClass("com.cheetah.mate.data.infoc.ReportHelper");
        }

        public static void report(string tableName, string data, bool isForce)
        {
            // The call returns nothing, so callers get no result back from the Java side.
            _androidJavaClass.CallStatic("report", tableName, data, isForce);
        }
    }
}
