/*
 * report takes the same arguments as the Android version and does nothing with them.
 */
namespace Plugins.Platform.iOS
{
    public class InfocForIOS
    {
        public static void report(string tableName, string data, bool isForce)
        {
        }
    }
}
