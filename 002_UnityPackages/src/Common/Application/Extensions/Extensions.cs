/*
 * Adds Option to JToken, which reads a child value by key and turns a missing or null string into
 * an empty string, so {"name": null} yields "". Other reference types still come back null.
 */
using Newtonsoft.Json;
using UnityEngine;
using System;
using Newtonsoft.Json.Linq;

namespace Common.Application.Extensions
{
    public static class Extensions
    {
        // 针对Newtonsoft.Json.Linq的扩展方法，目前暂时使用在将Text中的null强行改写为""
        public static T Option<T>(this JToken token, string key) where T : class
        {
            T result = token.Value<T>(key);

            if (result == null && typeof(T) == typeof(String))
            {
                return "" as T;
            }
            else
            {
                return result;
            }
        }
    }
}
