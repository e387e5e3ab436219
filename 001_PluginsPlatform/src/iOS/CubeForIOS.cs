/*
 * Configuration getters that ignore their section, key and default and return fixed values: an
 * empty string, 0 or false.
 */
namespace Plugins.Platform.iOS
{
    public class CubeForIOS
    {
        public static string getStringValue(string section, string key, string defValue)
        { 
            // Returns "" whatever defValue is.
            return "";
        }
        public static int getIntValue(string section, string key, int defValue)
        {
            return 0;
        }

        public static bool getBooleanValue(string section, string key, bool defValue)
        {
            return false;
        }

        public static double getDoubleValue(string section, string key, double defValue)
        {
            return 0;
        }

        public static long getLongValue(string section, string key, long defValue)
        {
            return 0;
        }
    }
}
