/*
 * Reads typed configuration values by section and key through static calls on one Java class,
 * passing the caller's default along with each lookup.
 */
using UnityEngine;

namespace Plugins.Platform.Android
{
    public static class CubeForAndroid
    {
        private static readonly AndroidJavaClass _androidJavaClass;

        static CubeForAndroid()
        {
            // Runs once, on first use of any member, so every getter shares this single class
            // handle.
            _androidJavaClass = new AndroidJavaClass("com.cheetah.mate.data.cube.Cube");
        }

        public static string getStringValue(string section, string key, string defValue)
        {
            // The type argument sets how the Java return value is converted; the five getters
            // differ only in that and in the Java method name.
            return _androidJavaClass.CallStatic<string>("getStringValue",
                section, key, defValue);
        }

        public static int getIntValue(string section, string key, int defValue)
        {
            return _androidJavaClass.CallStatic<int>("getIntValue",
                section, key, defValue);
        }

        public static bool getBooleanValue(string section, string key, bool defValue)
        {
            return _androidJavaClass.CallStatic<bool>("getBooleanValue",
                section, key, defValue);
        }

        public static double getDoubleValue(string section, string key, double defValue)
        {
            return _androidJavaClass.CallStatic<double>("getDoubleValue",
                section, key, defValue);
        }

        public static long getLongValue(string section, string key, long defValue)
        {
            return _androidJavaClass.CallStatic<long>("getLongValue",
                section, key, defValue);
        }
    }
}
