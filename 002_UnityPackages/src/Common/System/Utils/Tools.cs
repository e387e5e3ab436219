/*
 * Two static helpers: one draws distinct random integers with Unity's generator, and one hashes a
 * file's bytes into a lowercase MD5 hex string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;
namespace Common.System.Utils
{
    public class Tools
    {
        public static int[] GetRandoms(int min, int max, int count)
        {
            // The set rejects repeats, so each returned value is distinct. Random.Range with int
            // arguments excludes max, so count must not exceed max - min or the loop cannot end.
            HashSet<int> hashSet = new HashSet<int>();
            List<int> results = new List<int>(count);
            while (results.Count < count)
            {
                int random = UnityEngine.Random.Range(min, max);
                if (hashSet.Add(random))
                {
                    results.Add(random);
                }
            }
            return results.ToArray();
        }

        /// <summary>
        /// 获取文件md5
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static string GetFileMd5(string filePath)
        {
            // The file is opened read-only and closed once the hash is computed.
            FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            byte[] hash = new MD5CryptoServiceProvider().ComputeHash(fileStream);
            fileStream.Close();

            var sb = new global::System.Text.StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                // The "x2" format gives two lowercase hex digits per byte, so the 16-byte MD5
                // becomes 32 characters.
                sb.Append(hash[i].ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
