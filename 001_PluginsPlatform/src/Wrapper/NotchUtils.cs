/*
 * Forwards notch queries straight to NotchUtilsForAndroid; NotchUtilsForIOS is not consulted.
 */
using Plugins.Platform.Android;
using Plugins.Platform.iOS;

namespace Plugins.Platform.Wrapper
{

    public class NotchUtils
    {
        public static bool HasNotch()
        {
            return NotchUtilsForAndroid.HasNotch();
        }

        public static int GetNotchHeight()
        {
            return NotchUtilsForAndroid.GetNotchHeight();
        }
    }
}
