using System;
using UnityEngine;

namespace Common.Application.Loader
{
    public class AudioLoader
    {
        public static bool LoadAudio<T>(String uri, Action<T> action) where T : UnityEngine.Object
        {
            if (uri != null && uri.StartsWith("resource://"))
            {
                action(Resources.Load<T>(uri.Substring("resource://".Length)));
                return true;
            }
            return false;
        }
    }
}
