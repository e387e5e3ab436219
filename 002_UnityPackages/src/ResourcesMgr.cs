/*
 * A lazily created singleton that loads assets from Resources, can keep them in a cache keyed by
 * path, and can instantiate a loaded prefab.
 */
using System.Collections.Generic;
using UnityEngine;

// Resources资源加载，可缓存
public class ResourcesMgr
{
    private static ResourcesMgr _instance;
    private readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

    public static ResourcesMgr GetInstance()
    {
        // Created on the first call and returned on every call after that.
        return _instance ??= new ResourcesMgr();
    }

    public T LoadResource<T>(string path, bool isCache) where T : Object
    {
        // A null or empty path returns null without touching the cache.
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }

        // Unity's != null check means a destroyed cached object falls through to a fresh load. A
        // cached object of another type yields null from the as cast.
        if (_cache.TryGetValue(path, out var cached) && cached != null)
        {
            return cached as T;
        }

        var res = Resources.Load<T>(path);
        // With isCache false, a path that is already cached is still served from the cache above.
        if (isCache && res != null)
        {
            _cache[path] = res;
        }
        return res;
    }

    // 加载预制体并实例化到parent下
    public GameObject LoadAsset(string path, bool isCache, Transform parent = null)
    {
        var prefab = LoadResource<GameObject>(path, isCache);
        // A missing prefab gives null. Otherwise a new instance is created under parent, or at
        // scene root when parent is null.
        return prefab == null ? null : Object.Instantiate(prefab, parent);
    }
}
