/*
 * Static entry point for typed configuration lookups. Every getter forwards its section, key and
 * default unchanged to CubeForAndroid with no platform check, so CubeForIOS is not reached from
 * here.
 */
using Plugins.Platform.Android;

namespace Plugins.Platform.Wrapper
{
    public class Cube
    {
        /// <summary>
        /// Returns whatever the Android side returns for this section and key; the default is
        /// passed along, not applied here.
        /// </summary>
        public static string getStringValue(string section, string key, string defValue)
        {
            return CubeForAndroid.getStringValue(section, key, defValue);
        }

        public static int getIntValue(string section, string key, int defValue)
        {
            return CubeForAndroid.getIntValue(section, key, defValue);
        }

        public static bool getBooleanValue(string section, string key, bool defValue)
        {
            return CubeForAndroid.getBooleanValue(section, key, defValue);
        }

        public static double getDoubleValue(string section, string key, double defValue)
        {
            return CubeForAndroid.getDoubleValue(section, key, defValue);
        }

        public static long getLongValue(string section, string key, long defValue)
        {
            return CubeForAndroid.getLongValue(section, key, defValue);
        }
    }
}
