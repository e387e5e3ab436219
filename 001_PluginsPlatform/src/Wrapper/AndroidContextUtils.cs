/*
 * Returns Unity's current Android activity, read anew from the UnityPlayer class on every call
 * without caching.
 */
using UnityEngine;

namespace Plugins.Platform.Wrapper
{
    public static class AndroidContextUtils
    {
        public static AndroidJavaObject GetCurrentActivityContext()
        {
            return new AndroidJavaClass("com.unity3d.player.UnityPlayer")
                .GetStatic<AndroidJavaObject>("currentActivity");
        }
    }
}
