/*
 * Coroutine bodies for the app's web requests, started by UnityNetManager. Each builds a
 * UnityWebRequest, yields until it finishes and hands the outcome to an optional callback: text or
 * error for GET and POST, a payload plus an error message for the typed downloads. The typed
 * downloads pass true only when neither a network nor an HTTP error occurred; otherwise the
 * payload is null and the message holds the error. NetWorker keeps no state, so one instance can
 * run many requests at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

namespace Common.Application.Net
{
    public class NetWorker
    {
        /// <summary>
        /// Plain GET: on success the callback gets the response body, otherwise uwr.error; the
        /// using block disposes the request after the callback returns.
        /// </summary>
        public IEnumerator _Get(string url, Action<bool, string> actionResult)
        {
            using (UnityWebRequest uwr = UnityWebRequest.Get(url))
            {
                // Suspends the coroutine until the request completes; nothing below runs before
                // then.
                yield return uwr.SendWebRequest();

                string resultContent = "";
                if (!uwr.isNetworkError && !uwr.isHttpError)
                {
                    resultContent = uwr.downloadHandler.text;
                }
                else
                {
                    resultContent = uwr.error;
                }

                // A null callback is allowed; the request then runs without reporting.
                if (actionResult != null)
                {
                    actionResult(!uwr.isNetworkError && !uwr.isHttpError, resultContent);
                }


            }
        }

        /// <summary>
        /// Raw byte download through a buffer handler; a request built this way uses the default
        /// GET verb.
        /// </summary>
        public IEnumerator _GetBytes(string url, Action<bool, string, byte[]> actionResult)
        {
            using (UnityWebRequest uwr = new UnityWebRequest(url))
            {
                DownloadHandlerBuffer downloadFile = new DownloadHandlerBuffer();
                uwr.downloadHandler = downloadFile;

                yield return uwr.SendWebRequest();

                byte[] bytes = null;
                string errorMsg = null;
                if (!uwr.isNetworkError && !uwr.isHttpError)
                {
                    // The whole body is held in memory as one array.
                    bytes = downloadFile.data;
                }
                else
                {
                    errorMsg = uwr.error;
                }

                if (actionResult != null)
                {
                    actionResult(!uwr.isNetworkError && !uwr.isHttpError, errorMsg, bytes);
                }
            }
        }

        /// <summary>
        /// Downloads an image and decodes it into a Texture2D; the true argument makes the texture
        /// readable, so its pixels can be read from script.
        /// </summary>
        public IEnumerator _GetTexture(string url, Action<bool, string, Texture2D> actionResult)
        {
            using (UnityWebRequest uwr = new UnityWebRequest(url))
            {
                DownloadHandlerTexture downloadTexture = new DownloadHandlerTexture(true);
                uwr.downloadHandler = downloadTexture;

                yield return uwr.SendWebRequest();

                Texture2D texture = null;
                string errorMsg = null;
                if (!uwr.isNetworkError && !uwr.isHttpError)
                {
                    texture = downloadTexture.texture;
                }
                else
                {
                    errorMsg = uwr.error;
                }

                if (actionResult != null)
                {
                    actionResult(!uwr.isNetworkError && !uwr.isHttpError, errorMsg, texture);
                }
            }
        }

        /// <summary>
        /// Downloads and loads an AssetBundle; the handler is built from uwr.url, the same URL the
        /// request was created with.
        /// </summary>
        public IEnumerator _GetAssetBundle(string url, Action<bool, string, AssetBundle> actionResult)
        {
            using (UnityWebRequest uwr = new UnityWebRequest(url))
            {
                DownloadHandlerAssetBundle downloadAssetBundle = new DownloadHandlerAssetBundle(uwr.url, 0);
                uwr.downloadHandler = downloadAssetBundle;
                yield return uwr.SendWebRequest();

                AssetBundle ab = null;
                string errorMsg = null;
                if (!uwr.isNetworkError && !uwr.isHttpError)
                {
                    ab = downloadAssetBundle.assetBundle;
                }
                else
                {
                    errorMsg = uwr.error;
                }

                if (actionResult != null)
                {
                    actionResult(!uwr.isNetworkError && !uwr.isHttpError, errorMsg, ab);
                }
            }
        }

        /// <summary>
        /// Downloads audio; audioType, WAV by default, tells the handler how to decode the data, so
        /// it must match the file's format.
        /// </summary>
        public IEnumerator _GetAudioClip(string url, Action<bool, string, AudioClip> actionResult,AudioType audioType = AudioType.WAV)
        {
            using (UnityWebRequest uwr = new UnityWebRequest(url))
            {
                DownloadHandlerAudioClip downloadAudioClip = new DownloadHandlerAudioClip(url, audioType);
                uwr.downloadHandler = downloadAudioClip;
                yield return uwr.SendWebRequest();

                AudioClip audioClip = null;
                string errorMsg = null;
                if (!uwr.isNetworkError && !uwr.isHttpError)
                {
                    audioClip = downloadAudioClip.audioClip;
                }
                else
                {
                    errorMsg = uwr.error;
                }

                if (actionResult != null)
                {
                    actionResult(!uwr.isNetworkError && !uwr.isHttpError, errorMsg, audioClip);
                }
            }
        }

        /// <summary>
        /// Streams the response straight into a file, creating the target directory first, and
        /// reports the save path to the callback whether or not the download worked.
        /// </summary>
        public IEnumerator _DownloadFile(string url, string downloadFilePathAndName, Action<bool, string> actionResult)
        {
            // Path.Combine with a single argument returns that path as given.
            var savePath = Path.Combine(downloadFilePathAndName);
            if(!Directory.Exists(Path.GetDirectoryName(savePath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(savePath));
            }

            var uwr = new UnityWebRequest(url, UnityWebRequest.kHttpVerbGET);
            DownloadHandlerFile dh = new DownloadHandlerFile(savePath);
            // If the request is aborted, the partly written file is deleted.
            dh.removeFileOnAbort = true;
            uwr.downloadHandler = dh;
            yield return uwr.SendWebRequest();

            if (uwr.isNetworkError || uwr.isHttpError)
            {
                KLog.Debug(uwr.error);
            }
            else
            {
                // The logged path has backslashes only for display; savePath itself is not
                // changed.
                KLog.Debug("Download saved to: " + savePath.Replace("/", "\\") + "\r\n" + uwr.error);
            }

            if (actionResult != null)
            {
                // The second argument is the save path even on failure, where the other helpers
                // pass error text.
                actionResult(!uwr.isNetworkError && !uwr.isHttpError, savePath);
            }
            uwr.Dispose();
        }

        /// <summary>
        /// Form POST: the dictionary entries become form fields in the request body.
        /// </summary>
        public IEnumerator _Post(string url, Dictionary<string, string> parameters, Action<bool, string> actionResult)
        {
            using (UnityWebRequest uwr = UnityWebRequest.Post(url, parameters))
            {
                yield return uwr.SendWebRequest();

                string resultContent = "";
                if (!uwr.isNetworkError && !uwr.isHttpError)
                {
                    resultContent = uwr.downloadHandler.text;
                }
                else
                {
                    resultContent = uwr.error;
                }

                if (actionResult != null)
                {
                    actionResult(!uwr.isNetworkError && !uwr.isHttpError, resultContent);
                }
            }
        }


        /// <summary>
        /// POST with a raw body encoded as UTF-8; the caller passes already serialized JSON.
        /// </summary>
        public IEnumerator _PostWithContentTypeJson(string url,string parasJson, Action<bool, string> actionResult)
        {
            using (UnityWebRequest uwr = new UnityWebRequest(url,"POST"))
            {

                byte[] bytes = global::System.Text.Encoding.UTF8.GetBytes(parasJson);

                uwr.uploadHandler = new UploadHandlerRaw(bytes)
                { contentType = "application/json; charset=utf-8" };

                // A request built with new UnityWebRequest has no download handler, so this buffer
                // is what makes the response text readable below.
                uwr.downloadHandler = new DownloadHandlerBuffer();
                uwr.SetRequestHeader("Content-Type", "application/json");

                yield return uwr.SendWebRequest();


                string resultContent = "";
                if (!uwr.isNetworkError && !uwr.isHttpError)
                {
                    resultContent = uwr.downloadHandler.text;
                }
                else
                {
                    resultContent = uwr.error;
                }

                if (actionResult != null)
                {
                    actionResult(!uwr.isNetworkError && !uwr.isHttpError, resultContent);
                }
            }
        }
    }
}
