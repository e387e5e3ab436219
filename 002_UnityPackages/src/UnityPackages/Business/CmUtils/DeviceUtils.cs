/*
 * Returns identifiers and Android values read from LoginParameterManager, plus language and
 * country taken from the current thread culture.
 */
using System.Globalization;
using UnityEngine;
using UnityPackages.Business.IxmeDex;

namespace UnityPackages.Business.CmUtils
{
    // 设备信息：登录初始化时存入LoginParameterManager的值
    public class DeviceUtils
    {
        public static string GetDeviceId()
        {
            string androidId = LoginParameterManager.getAndroidId();
            // When the stored Android id is null or empty, Unity's device identifier is used
            // instead.
            return string.IsNullOrEmpty(androidId) ? SystemInfo.deviceUniqueIdentifier : androidId;
        }

        public static string GetLanguage()
        {
            // Under the invariant culture this gives "iv".
            return CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
        }

        public static string GetCountry()
        {
            string name = CultureInfo.CurrentCulture.Name;
            int index = name.LastIndexOf('-');
            // Takes the text after the last hyphen: "zh-CN" gives "CN", "zh-Hans-CN" also gives
            // "CN", and "en" gives "". The invariant culture's empty name also gives "".
            return index < 0 ? "" : name.Substring(index + 1);
        }

        public static int GetVersionCode()
        {
            return LoginParameterManager.getAndroidVersionCode();
        }

        public static int GetChannelId()
        {
            // A missing or non-numeric channel id yields 0, because TryParse sets the out value to
            // 0 when it fails.
            int.TryParse(LoginParameterManager.getAndroidChannelId(), out int channelId);
            return channelId;
        }

        public static string GetMCC()
        {
            return LoginParameterManager.getAndroidMCC();
        }

        public static string GetMNC()
        {
            return LoginParameterManager.getAndroidMNC();
        }

        public static string GetIMEI()
        {
            return LoginParameterManager.getAndroidIMEI();
        }
    }
}
