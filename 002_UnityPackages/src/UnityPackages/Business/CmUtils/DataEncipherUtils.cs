/*
 * Hashes, HMACs and AES-encrypts strings as UTF-8 bytes. Hex output is lower-case; SHA1_HMAC alone
 * returns Base64. AesEncrypt and AesDecypt both build their cipher through CreateAes, so the same
 * key string and mode name give matching keys on both sides.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityPackages.Business.CmUtils
{
    // 加解密工具：AES-128 PKCS7，密钥取UTF-8前16字节（不足补0），CBC的IV同密钥
    public class DataEncipherUtils
    {
        public static string Md5(string data)
        {
            // Gives a 32-character lower-case hex string.
            return ByteToHexString(MD5.HashData(Encoding.UTF8.GetBytes(data)));
        }

        public static string SHA1_HMAC(string data, string key)
        {
            using (HMACSHA1 hmac = new HMACSHA1(Encoding.UTF8.GetBytes(key)))
            {
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(data)));
            }
        }

        public static string SHA256_HMAC(string data, string key)
        {
            using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key)))
            {
                return ByteToHexString(hmac.ComputeHash(Encoding.UTF8.GetBytes(data)));
            }
        }

        public static byte[] AesEncrypt(string plain, string mode, string key)
        {
            using (Aes aes = CreateAes(key))
            {
                byte[] data = Encoding.UTF8.GetBytes(plain);
                // Only the exact string "CBC" selects CBC; any other value, including "cbc" or
                // null, falls back to ECB. EncryptCbc uses PKCS7 padding by default.
                return mode == "CBC" ? aes.EncryptCbc(data, aes.Key) : aes.EncryptEcb(data, PaddingMode.PKCS7);
            }
        }

        public static string AesDecypt(byte[] data, string mode, string key)
        {
            using (Aes aes = CreateAes(key))
            {
                return Encoding.UTF8.GetString(mode == "CBC" ? aes.DecryptCbc(data, aes.Key) : aes.DecryptEcb(data, PaddingMode.PKCS7));
            }
        }

        public static string ByteToHexString(byte[] bytes)
        {
            // Example: the bytes {0xAB, 0x01} give "ab01".
            return Convert.ToHexString(bytes).ToLowerInvariant();
        }

        public static byte[] stringToHexByte(string hex)
        {
            // Accepts either letter case. An odd length or a non-hex character throws
            // FormatException.
            return Convert.FromHexString(hex);
        }

        private static Aes CreateAes(string key)
        {
            byte[] keyBytes = new byte[16];
            byte[] src = Encoding.UTF8.GetBytes(key);
            // Example: the key "abc" fills bytes 0 to 2 and leaves 13 zero bytes. A key longer
            // than 16 UTF-8 bytes is cut off, which can split a multi-byte character.
            Array.Copy(src, keyBytes, Math.Min(16, src.Length));
            Aes aes = Aes.Create();
            aes.Key = keyBytes;
            return aes;
        }
    }
}
