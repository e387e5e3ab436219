/*
 * Saves both login values together and reads each back, defaulting to an empty string when it was
 * never saved.
 */
using UnityEngine;

namespace UnityPackages.Business.IxmeDex
{
    // 登录结果（sid、token）存在PlayerPrefs里，任意场景都可读取
    public class UserInfoManager
    {
        private const string KEY_SID = "login_sid";
        private const string KEY_ACCESS_TOKEN = "login_access_token";

        public static void saveLoginInfo(string sid, string accessToken)
        {
            // SetString alone does not write to disk; the values persist after PlayerPrefs.Save or
            // a normal quit.
            PlayerPrefs.SetString(KEY_SID, sid);
            PlayerPrefs.SetString(KEY_ACCESS_TOKEN, accessToken);
        }

        public static string getAccessToken()
        {
            return PlayerPrefs.GetString(KEY_ACCESS_TOKEN, "");
        }

        public static string getLocalHeaderSid()
        {
            return PlayerPrefs.GetString(KEY_SID, "");
        }
    }
}
