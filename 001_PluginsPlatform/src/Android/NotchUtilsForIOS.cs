/*
 * Answers with constants and makes no native call: no notch, and a height of 0.
 */
using UnityEngine;

namespace Plugins.Platform.Android
{
    public class NotchUtilsForIOS
    {
        public static bool HasNotch()
        {
            return false;
        }

        public static int GetNotchHeight()
        {
            return 0;
        }
    }
}
