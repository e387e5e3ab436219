/*
 * Stores device and login parameters in PlayerPrefs under the fixed keys declared at the top. The
 * Android id, version name and channel id getters cache the first non-empty value in a static
 * field and read PlayerPrefs only while that field is empty. The setters for these three skip an
 * empty string and write only to PlayerPrefs, never to the cache. Version code, MNC, MCC and IMEI
 * are read straight from PlayerPrefs on each call. Each PlayerPrefs call is wrapped so that an
 * exception is written to Console and the getter falls back to an empty string or zero.
 */
using System;
using UnityEngine;

namespace UnityPackages.Business.IxmeDex
{
    /// <summary>
    /// 登录参数管理类
    /// </summary>
    public class LoginParameterManager
    {
        /// <summary>
        /// These strings are PlayerPrefs keys; renaming one leaves values saved under the old key
        /// unread on devices that already ran the app.
        /// </summary>
        public static readonly string ANDROID_ID = "android_id";
        public static readonly string ANDROID_VERSION_NAME = "android_version";
        public static readonly string ANDROID_VERSION_CODE = "android_code";
        public static readonly string ANDROID_MNC = "android_mnc";
        public static readonly string ANDROID_MCC = "android_mcc";
        public static readonly string ANDROID_IMEI = "android_imei";
        public static readonly string ANDROID_CHANNEL_ID = "android_channel_id";
        /// <summary>
        /// These caches are filled by the matching getters; the setters do not touch them.
        /// </summary>
        private static string mAndroidId;
        private static string mChannelId;
        private static string mVersionName;

        /// <summary>
        /// 设置 AndroidId
        /// 读写字符
        /// </summary>
        /// <param name="androidId"></param>
        public static void setAndroidId(string androidId)
        {
            // The check compares with string.Empty only, so an empty id leaves the stored one
            // unchanged while null passes through.
            if (androidId == string.Empty)
            {
                return;
            }

            try
            {
                // PlayerPrefs writes can stay in memory until Unity saves them, for example on
                // quit or on PlayerPrefs.Save.
                PlayerPrefs.SetString(ANDROID_ID, androidId);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// 获取 AndroidId
        /// 先从变量中获取，如果获取不到，则从PlayerPrefs中获取。
        /// </summary>
        /// <returns>AndroidId</returns>
        public static string getAndroidId()
        {
            // Once a non-empty id is cached, later setAndroidId calls do not change what this
            // returns for the rest of the run.
            if (!string.IsNullOrEmpty(mAndroidId))
            {
                return mAndroidId;
            }

            try
            {
                // The assignment caches the stored value. If PlayerPrefs holds nothing, the cache
                // becomes empty and the next call reads again.
                return mAndroidId = PlayerPrefs.GetString(ANDROID_ID, "");
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            // This is reached only when PlayerPrefs threw.
            return "";
        }


        /// <summary>
        /// 设置 AndroidVersionName
        /// 读写字符
        /// </summary>
        /// <param name="androidVersion"></param>
        public static void setAndroidVersionName(string androidVersion)
        {
            // The same empty-string rule applies as in setAndroidId.
            if (androidVersion == string.Empty)
            {
                return;
            }
            try
            {
                PlayerPrefs.SetString(ANDROID_VERSION_NAME, androidVersion);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// 获取 AndroidVersionName
        /// 先从变量中获取，如果获取不到，则从PlayerPrefs中获取。
        /// </summary>
        /// <returns>AndroidVersionName</returns>
        public static string getAndroidVersionName()
        {
            // The same cache-first rule applies as in getAndroidId, with mVersionName as the
            // cache.
            if (!string.IsNullOrEmpty(mVersionName))
            {
                return mVersionName;
            }

            try
            {
                return mVersionName = PlayerPrefs.GetString(ANDROID_VERSION_NAME, "");
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            return "";
        }



        /// <summary>
        /// 设置 Android ChannelId
        /// 读写字符
        /// </summary>
        /// <param name="androidChannelId"></param>
        public static void setAndroidChannelId(string androidChannelId)
        {
            // An empty channel id is ignored, keeping any value saved earlier.
            if (androidChannelId == string.Empty)
            {
                return;
            }
            try
            {
                PlayerPrefs.SetString(ANDROID_CHANNEL_ID, androidChannelId);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// 获取 Android ChannelId
        /// 先从变量中获取，如果获取不到，则从PlayerPrefs中获取。
        /// </summary>
        /// <returns>Android ChannelId</returns>
        public static string getAndroidChannelId()
        {
            // The channel id is read cache-first, as in getAndroidId.
            if (!string.IsNullOrEmpty(mChannelId))
            {
                return mChannelId;
            }

            try
            {
                return mChannelId = PlayerPrefs.GetString(ANDROID_CHANNEL_ID, "");
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            return "";
        }

        /// <summary>
        /// 设置 AndroidVersionCode
        /// </summary>
        /// <param name="androidVersion"></param>
        public static void setAndroidVersionCode(int androidVersion)
        {
            // There is no range check: any int, including zero or a negative value, is stored.
            try
            {
                PlayerPrefs.SetInt(ANDROID_VERSION_CODE, androidVersion);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// 获取 AndroidVersionCode
        /// 从PlayerPrefs中获取。
        /// </summary>
        /// <returns>AndroidVersionCode</returns>
        public static int getAndroidVersionCode()
        {
            try
            {
                // Zero comes back both when nothing is stored and when the stored value is zero,
                // so callers cannot tell the two apart.
                return PlayerPrefs.GetInt(ANDROID_VERSION_CODE, 0);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            return 0;
        }

        /// <summary>
        /// 设置 AndroidMNC
        /// </summary>
        public static void setAndroidMNC(string mnc)
        {
            try
            {
                // Unlike the id setters, the MNC, MCC and IMEI setters also store empty strings,
                // replacing a saved value.
                PlayerPrefs.SetString(ANDROID_MNC, mnc);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// 获取
        /// AndroidMNC
        /// </summary>
        public static string getAndroidMNC()
        {
            try
            {
                // This reads from PlayerPrefs on every call, with no cache.
                return PlayerPrefs.GetString(ANDROID_MNC, "");
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return "";
        }

        /// <summary>
        /// 设置 AndroidMcc
        /// </summary>
        /// <param name="mcc"></param>
        public static void setAndroidMCC(string mcc)
        {
            try
            {
                PlayerPrefs.SetString(ANDROID_MCC, mcc);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// 获取 AndroidMcc
        /// </summary>
        public static string getAndroidMCC()
        {
            try
            {
                // Returns an empty string when no MCC was saved.
                return PlayerPrefs.GetString(ANDROID_MCC, "");
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return "";
        }

        /// <summary>
        /// 设置 AndroidIMEI
        /// </summary>
        /// <param name="imei"></param>
        public static void setAndroidIMEI(string imei)
        {
            try
            {
                PlayerPrefs.SetString(ANDROID_IMEI, imei);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// 获取 AndroidIMEI
        /// </summary>
        public static string getAndroidIMEI()
        {
            try
            {
                // Returns an empty string when no IMEI was saved.
                return PlayerPrefs.GetString(ANDROID_IMEI, "");
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return "";
        }
    }
}
