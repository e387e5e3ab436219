/*
 * Holds one Java object per wrapper. The base constructor calls the subclass's getBaseObject
 * before the subclass constructor body runs, and Dispose releases that object.
 */
using UnityEngine;

namespace Plugins.Platform.Android.Base
{
    public abstract class BaseAndroidObject : System.IDisposable
    {
        protected readonly AndroidJavaObject _AJObject;

        protected BaseAndroidObject()
        {
            _AJObject = getBaseObject();
        }

        protected abstract AndroidJavaObject getBaseObject();

        public void Dispose()
        {
            _AJObject?.Dispose();
        }
    }
}
