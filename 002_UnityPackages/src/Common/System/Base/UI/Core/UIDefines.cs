/*
 * Holds the table that maps UI names to resource paths. LoadData fills it from a JSON TextAsset of
 * Key/Value pairs, and GetUiByName reads it. UiManager calls LoadData in Awake before it resolves
 * the two canvas names, so any lookup made before that finds nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Common.System.Base.UI.Core
{
    /// <summary>
    /// 常量类。
    /// </summary>
    public class UIDefines
    {
        //Config文件加载
        private const string ConfigPath = "Config/UIFormsConfigInfo";
        //UI资源加载
        public const string NormalCanvas = "NormalCanvas";
        public const string CacheCanvas = "CacheCanvas";

        private static readonly Dictionary<string, string> UiConfigInfo = new Dictionary<string, string>();

        /// <summary>
        /// 加载Ui配置文件
        /// </summary>
        public static void LoadData()
        {
            try
            {
                // Any load or parse failure is caught below and only logged; a failure at this
                // step leaves the previous table in place.
                var json = ResourcesMgr.GetInstance().LoadResource<TextAsset>(ConfigPath, false).text;
                var configInfo = JsonUtility.FromJson<KeyValuesInfo>(json);
                // The table is cleared only after parsing succeeds, and a later duplicate key
                // overwrites the earlier one.
                UiConfigInfo.Clear();
                configInfo.ConfigInfo.ForEach(node =>
                {
                    UiConfigInfo[node.Key] = node.Value;
                });
            }
            catch (global::System.Exception e)
            {
                KLog.Debug("加载ui配置文件报错：" + e.Message);
            }
        }

        /// <summary>
        /// 获取Ui
        /// </summary>
        public static string GetUiByName(string name)
        {
            if (UiConfigInfo.ContainsKey(name))
                return UiConfigInfo[name];
            KLog.Debug("配置文件未配置此UI" + name);
            // An unknown name yields an empty path rather than null.
            return "";
        }
    }

    [global::System.Serializable]
    internal class KeyValuesInfo
    {
        public List<KeyValuesNode> ConfigInfo;
    }

    [global::System.Serializable]
    internal class KeyValuesNode
    {
        public string Key;
        public string Value;
    }
}
