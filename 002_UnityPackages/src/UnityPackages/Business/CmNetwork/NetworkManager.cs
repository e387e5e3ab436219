/*
 * Exposes one shared static NetworkImp through the singleton. Post and PostString first set the
 * request type on that shared instance and then start the request, so the type each call passes
 * replaces the one left by the previous call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace UnityPackages.Business.CmNetwork
{
    public class NetworkManager : SingleTon<NetworkManager>
    {

        private static NetworkImp _network = new NetworkImp();

        public void Get<T>(string url, Dictionary<string, object> paramaters = null, Action<T> callback = null)
        {

            _network.Get(url, paramaters, callback);


        }

        public void Post<T>(int requestType, string url, Dictionary<string, object> paramaters, Action<T> callback)
        {
            _network.setRequestType(requestType).Post(url, paramaters, callback);
        }

        public void PostString<T>(int requestType, string url, Dictionary<string, string> paramaters, Action<T> callback)
        {
            _network.setRequestType(requestType).PostString(url, paramaters, callback);
        }
    }
}
