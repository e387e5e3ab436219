/*
 * Transport for GET and POST: a URL and a parameter map go in, and a typed result comes out
 * through a callback.
 */
using System;
using System.Collections.Generic;

namespace UnityPackages.Business.CmNetwork
{ 
    public interface INetwork
    {
        void Get<T>(string url, Dictionary<string, object> paramaters, Action<T> callback);

        void Post<T>(string url, Dictionary<string, object> paramaters, Action<T> callback);
    }
}
