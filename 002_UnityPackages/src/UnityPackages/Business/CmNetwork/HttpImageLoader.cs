/*
 * Loads images and audio either from Resources or through UnityWebRequest, and hands each result
 * to a callback and optionally to a UI component. LoadImg starts a coroutine on
 * UiCoroutine.Instance. Load looks in a per-type cache folder for a file named by the MD5 of the
 * URL and, on a hit, points the request at that local file. DownLoadByUnityWebRequest then picks a
 * download handler for the type, and on success HandlerResult turns the handler's content into a
 * Texture, Sprite or AudioClip.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityPackages.Business.CmUtils;
using Object = UnityEngine.Object;

namespace UnityPackages.Business.CmNetwork
{
    /// <summary>
    /// 加载本地或者网络图片
    /// </summary>
    public class HttpImageLoader : SingleTon<HttpImageLoader>
    {
        /// <summary>
        /// Root of the on-disk cache; each ImageLoaderType gets its own subfolder, for example
        /// Cache/png.
        /// </summary>
        private string cachePath = UnityEngine.Application.persistentDataPath + "/Cache";

        public void LoadLocalImg(string path, Image target)
        {
            // Resources.Load returns null for a missing path, so in that case the target's sprite
            // is set to null.
            target.sprite = Resources.Load(path, typeof(Sprite)) as Sprite;
        }

        public Sprite LoadLocalImg(string path)
        {
            Object obj = Resources.Load(path, typeof(Sprite));
            Sprite result = null;
            // A failure inside NewObj is logged and swallowed, so the caller gets null instead of
            // an exception.
            try
            {
                result = UiCoroutine.Instance.NewObj(obj) as Sprite;
            }
            catch (System.SystemException)
            {
                UnityEngine.Debug.Log("本地图片加载失败" + path);
            }

            return result;
        }


        #region 图片加载

        /// <summary>
        /// Returns at once and delivers the result later through the callback. For jpg and png, a T
        /// whose name contains "Texture" yields the texture and anything else yields a new Sprite;
        /// target may be a RawImage or an Image that receives the result.
        /// </summary>
        public void LoadImg<T>(string url, ImageLoaderType imageLoaderType, Action<T, string> callback = null,
            object target = null) where T : class
        {
            UiCoroutine.Instance.StartCoroutine(Load(url, imageLoaderType, callback, target));
        }

        private IEnumerator Load<T>(string url, ImageLoaderType imageLoaderType, Action<T, string> callback = null,
            object target = null) where T : class
        {
            string targetUrl = url;
            // A null or empty URL ends the coroutine without ever calling the callback.
            if (!string.IsNullOrEmpty(url))
            {
                string typeKey = imageLoaderType.ToString();
                string nameFormat = "{0}." + typeKey;
                // Example: a png URL whose MD5 is H maps to persistentDataPath/Cache/png/H.png.
                string localPath = Path.Combine(Path.Combine(cachePath, typeKey),
                    string.Format(nameFormat, DataEncipherUtils.Md5(url)));
                if (File.Exists(localPath))
                {
                    // 存在cache里
                    UnityEngine.Debug.Log("dev HttpImageLoader Load 已在本地缓存");
                    // A cache hit only changes the URL; the same download path then reads the
                    // local file, so cached and remote images pass through identical handlers and
                    // callbacks.
                    targetUrl =
                        "file:///" + localPath;
                    UnityEngine.Debug.Log("dev HttpImageLoader Load 已在本地缓存 targetUrl " + targetUrl);
                }

                yield return DownLoadByUnityWebRequest(targetUrl, imageLoaderType, callback, target);
            }
        }

        private void saveCache(string _suffix, string name, byte[] data)
        {
            if (!Directory.Exists(Path.Combine(cachePath, _suffix)))
            {
                Directory.CreateDirectory(Path.Combine(cachePath, _suffix));
            }

            File.WriteAllBytes(Path.Combine(Path.Combine(cachePath, _suffix), string.Format(name, _suffix)), data);
        }

        private void HandlerResult<T>(DownloadHandler handler, ImageLoaderType imageLoaderType, Action<T, string> callback,
            string url, object target = null) where T : class
        {
            switch (imageLoaderType)
            {
                case ImageLoaderType.jpg:
                case ImageLoaderType.png:
                    DownloadHandlerTexture texturehHandler = handler as DownloadHandlerTexture;
                    if (texturehHandler != null && texturehHandler.texture != null)
                    {
                        // The type test goes by name, so both Texture and Texture2D match; any
                        // other T takes the sprite route.
                        if (typeof(T).Name.Contains("Texture"))
                        {
                            callback?.Invoke(texturehHandler.texture as T, url);

                            // The as-cast together with Unity's object truth test skips targets
                            // that are not a RawImage or whose component has been destroyed.
                            if (target != null && (target as RawImage))
                            {
                                (target as RawImage).texture = texturehHandler.texture;
                            }
                        }
                        else
                        {
                            // The sprite spans the whole texture with its pivot at the centre
                            // (0.5, 0.5), and a new sprite is made on every call.
                            Sprite spr = Sprite.Create(texturehHandler.texture,
                                new Rect(0, 0, texturehHandler.texture.width, texturehHandler.texture.height),
                                Vector2.one * 0.5f);

                            // If T is neither a texture type nor Sprite, the as-cast yields null
                            // and the callback receives null.
                            callback?.Invoke(spr as T, url);

                            if (target != null && (target as Image))
                            {
                                (target as Image).sprite = spr;
                            }
                        }
                    }

                    break;
                case ImageLoaderType.wav:
                    DownloadHandlerAudioClip audioHandler = handler as DownloadHandlerAudioClip;
                    if (audioHandler != null && audioHandler.audioClip != null)
                    {
                        callback?.Invoke(audioHandler.audioClip as T, url);
                    }

                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(imageLoaderType), imageLoaderType, null);
            }
        }

        private IEnumerator DownLoadByUnityWebRequest<T>(string url, ImageLoaderType imageLoaderType,
            Action<T, string> callback = null, object target = null) where T : class
        {
            using (UnityWebRequest uwr = new UnityWebRequest(url))
            {
                DownloadHandler downloadHandler;
                switch (imageLoaderType)
                {
                    case ImageLoaderType.jpg:
                    case ImageLoaderType.png:
                        downloadHandler = new DownloadHandlerTexture();
                        break;
                    case ImageLoaderType.wav:
                        downloadHandler = new DownloadHandlerAudioClip(url, AudioType.WAV);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(imageLoaderType), imageLoaderType, null);
                }

                uwr.downloadHandler = downloadHandler;
                yield return uwr.SendWebRequest();
                // Network errors, HTTP error statuses and missing data all end without a callback;
                // the callback runs only on success.
                if (!uwr.isNetworkError && uwr.downloadHandler.data != null && !uwr.isHttpError)
                {
                    HandlerResult(downloadHandler, imageLoaderType, callback, url, target);
                }
                else
                {
                    uwr.Dispose();
                }
            }
        }

        #endregion
    }
}
