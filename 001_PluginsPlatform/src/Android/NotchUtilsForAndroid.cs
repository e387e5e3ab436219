/*
 * Asks a Java utility class whether the screen has a notch and how tall it is, returning false or
 * 0 when the class handle is missing.
 */
using UnityEngine;

namespace Plugins.Platform.Android
{
    public static class NotchUtilsForAndroid
    {
        private static readonly AndroidJavaClass _notchUtilsClass;

        public static bool HasNotch()
        {

            if (_notchUtilsClass == null)
            {
                return false;
            }
            return _notchUtilsClass.CallStatic<bool>("checkNotchScreen");
        }

        public static int GetNotchHeight()
        {

            // HasNotch is checked first, so a height query costs two Java calls and yields 0 on
            // screens without a notch.
            if (_notchUtilsClass == null || !HasNotch())
            {
                return 0;
            }
            return _notchUtilsClass.CallStatic<int>("getNotchHeight");
        }

        static NotchUtilsForAndroid()
        {
            _notchUtilsClass = new AndroidJavaClass("com.renmeza.cmshow.base.utils.NotchScreenUtil");
        }
    }
}
