using System;
using UnityEngine;
using Common.Application.Net;
using UnityPackages.Business.CmUtils;

namespace Common.Application.Loader
{
    public class ImageLoader
    {
        public static bool LoadImage<T>(String uri, Action<T> action) where T : UnityEngine.Object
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
