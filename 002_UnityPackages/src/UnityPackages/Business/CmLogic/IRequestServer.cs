/*
 * Server calls whose callbacks receive a BaseResultBean subtype; only POST takes a request-type
 * code besides the URL and parameters.
 */
using System;
using System.Collections.Generic;
using UnityPackages.Business.CmModel;

namespace UnityPackages.Business.CmLogic
{
    public interface IRequestServer
    {
        void PostRequest<T>(int requestType, string url, Dictionary<string, object> paramaters, Action<T> callback) where T : BaseResultBean;

        void GetRequest<T>(string url, Dictionary<string, object> paramaters, Action<T> callback) where T : BaseResultBean;
    }
}
