/*
 * Builds the common parameters sent with business requests: the access token, the app id from the
 * SDK, the device identifier and model, empty version and channel, and a millisecond timestamp.
 * Every call makes a new dictionary, so callers can add their own keys, as the ad dialog does with
 * view_id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityPackages.Business.CmLogic;
using UnityPackages.Business.IxmeDex;
using UnityPackages.Business.CmUtils;

namespace Common.Application.Net
{
    public class HttpCommonParams
    {
        private const string Token = "token";
        private const string AppId = "appid";
        private const string Version = "version";
        private const string Channel = "channel";
        private const string Xaid = "xaid";
        private const string Brand = "brand";
        private const string CurrentTime = "ts";

        public static Dictionary<string,object> CreateCustomParamaters()
        {
            string appId = BusinessSDK.Instance.clientId;
            // The span since the Unix epoch in UTC; one second after the epoch gives a ts of 1000.
            TimeSpan currentTime = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);

            Dictionary<string, object> paramaters = new Dictionary<string, object>();

            // The token is read at call time, so it is whatever the login has produced by then.
            paramaters.Add(Token, UserInfoManager.getAccessToken());
            paramaters.Add(AppId, appId);
            paramaters.Add(Version, "");
            paramaters.Add(Channel, "");
            paramaters.Add(Xaid, SystemInfo.deviceUniqueIdentifier);
            paramaters.Add(Brand, SystemInfo.deviceModel);
            paramaters.Add(CurrentTime, Convert.ToInt64(currentTime.TotalMilliseconds));

            return paramaters;
        }


    }
}
