/*
 * Static helpers that build request headers, login credentials and encrypted request bodies for
 * the backend. Header and login values are derived with hashing helpers from the device Android id
 * and from the salt and secrets read from BusinessSDK.Instance. Request parameters are serialized
 * to JSON, AES-encrypted with a per-service secret and turned into text. Each Encript method has a
 * matching DeEncript method that reverses its text encoding and cipher mode.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityPackages.Business.CmLogic;
using UnityPackages.Business.IxmeDex;
using UnityPackages.Business.CmUtils;
using Newtonsoft.Json;

namespace UnityPackages.Business.CmNetwork
{
    public class HttpUtils
    {
    
        /// <summary>
        /// sdk后端app header sid
        /// </summary>
        /// <returns></returns>
        public static string getHeaderSid()
        {
            // A locally stored sid is returned unchanged.
            string headerSid = UserInfoManager.getLocalHeaderSid();
            if (string.IsNullOrEmpty(headerSid))
            {
                string uuid = LoginParameterManager.getAndroidId();
                string salt = BusinessSDK.Instance.appSalt;
                headerSid = DataEncipherUtils.Md5(new System.Random().Next(90000) + 10000 + uuid + salt);
                return "123456";
            }

            return headerSid;
        }

        /// <summary>
        /// sdk后端app header sig
        /// </summary>
        /// <returns></returns>
        public static string getHeaderSig()
        {
            // Any exception is written to the console, and the signature then falls back to an
            // empty string.
            try
            {
                string salt = BusinessSDK.Instance.appSalt;
                // The HMAC text is made URL-safe: + becomes -, / becomes _ and = is dropped, so
                // "a+b/c=" becomes "a-b_c".
                return DataEncipherUtils.SHA1_HMAC(getHeaderSid(), salt).Replace("+", "-").Replace("/", "_")
                    .Replace("=", "");
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            return "";
        }

        /// <summary>
        /// 获取登录did
        /// </summary>
        /// <returns></returns>
        public static string GetLoginDid()
        {
            // The did is the MD5 of the Android id, so it stays the same for one device.
            return DataEncipherUtils.Md5(LoginParameterManager.getAndroidId());
        }

        /// <summary>
        /// 获取登录密钥
        /// </summary>
        /// <returns></returns>
        public static string GetLoginKey()
        {
            // The key is the did with a fixed suffix appended, so it is also stable per device.
            return GetLoginDid() + "12345678";
        }

        /// <summary>
        /// 获取登录验证签名
        /// </summary>
        /// <returns></returns>
        public static string GetLoginSign()
        {
            // The signature is the MD5 of an HMAC-SHA256 over the did and the login key, and both
            // of those come from the Android id alone.
            return DataEncipherUtils.Md5(DataEncipherUtils.SHA256_HMAC(GetLoginDid(), GetLoginKey()));
   
        }

        /// <summary>
        /// 商店接口参数加密
        /// </summary>
        /// <param name="paramaters"></param>
        /// <returns></returns>
        public static byte[] ShopApiRequestParamaterEncript(Dictionary<string, object> paramaters)
        {
            // Shop bodies use AES in ECB mode keyed with appSecret and are sent as Base64 text;
            // ShopApiRequestParamaterDeEncript reverses this.
            string str = JsonConvert.SerializeObject(paramaters);

            str = Convert.ToBase64String(DataEncipherUtils.AesEncrypt(str, "ECB",
                BusinessSDK.Instance.appSecret));
            // Base64 and hex text are pure ASCII, so any ASCII-compatible Encoding.Default
            // produces the same bytes.
            return Encoding.Default.GetBytes(str);
        }

        /// <summary>
        /// 钱包接口参数加密
        /// </summary>
        /// <param name="paramaters"></param>
        /// <returns></returns>
        public static byte[] WalletApiRequestParamaterEncript(Dictionary<string, object> paramaters)
        {
            // Wallet bodies use CBC mode keyed with walletSecret and are sent as hex text rather
            // than Base64; WalletApiRequestParamaterDeEncript decodes the hex before decrypting.
            string str = JsonConvert.SerializeObject(paramaters);
            Debug.Log("加密前字符串： " + str);

            str = DataEncipherUtils.ByteToHexString(DataEncipherUtils.AesEncrypt(str, "CBC",
                BusinessSDK.Instance.walletSecret));
            return Encoding.Default.GetBytes(str);
        }
        
        /// <summary>
        /// 业务类接口参数加密
        /// </summary>
        /// <param name="paramaters"></param>
        /// <returns></returns>
        public static byte[] BusinessApiRequestParamaterEncript(Dictionary<string, object> paramaters)
        {
            // Uses the same CBC and hex scheme as the wallet, but keyed with businessSecret.
            string str = JsonConvert.SerializeObject(paramaters);
            Debug.Log("业务接口加密前字符串： " + str);

            str = DataEncipherUtils.ByteToHexString(DataEncipherUtils.AesEncrypt(str, "CBC",
                BusinessSDK.Instance.businessSecret));
            Debug.Log("业务接口加密后字符串： " + str);
            return Encoding.Default.GetBytes(str);
        }

        /// <summary>
        /// 商店接口响应解密
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string ShopApiRequestParamaterDeEncript(string data)
        {
            // The input must be Base64 text as produced by the shop scheme; any other text makes
            // Convert.FromBase64String throw a FormatException.
            return DataEncipherUtils.AesDecypt(Convert.FromBase64String(data), "ECB",
                BusinessSDK.Instance.appSecret);
        }

        /// <summary>
        /// 钱包接口响应解密
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string WalletApiRequestParamaterDeEncript(string data)
        {
            return DataEncipherUtils.AesDecypt(DataEncipherUtils.stringToHexByte(data), "CBC",
                BusinessSDK.Instance.walletSecret);
        }

        /// <summary>
        /// 业务类接口响应解密
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string  BusinessApiRequestParamaterDeEncript(string data)
        {
            return DataEncipherUtils.AesDecypt(DataEncipherUtils.stringToHexByte(data), "CBC",
                BusinessSDK.Instance.businessSecret);
        }

        /// <summary>
        /// 获取app版本号
        /// </summary>
        /// <returns></returns>
        public static string GetAppVesionCode()
        {
            // Both the app version and the channel come from LoginParameterManager's Android
            // queries.
            return LoginParameterManager.getAndroidVersionName();
        }

        /// <summary>
        /// 获取app渠道
        /// </summary>
        /// <returns></returns>
        public static string GetAppChannel()
        {
            return LoginParameterManager.getAndroidChannelId();
        }
    }
}
