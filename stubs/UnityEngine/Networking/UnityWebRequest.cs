// Stand-in for Unity's UnityEngine.Networking web requests: real HTTP through System.Net.Http; GAME_SERVER redirects every request there.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        /// <summary>
        /// Every request times out after 15 seconds; Unity's own requests have no timeout unless
        /// one is set.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        public UnityWebRequest(string url) : this(url, kHttpVerbGET) { }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public string url { get; set; }

        public string method { get; set; }

        public UploadHandler uploadHandler { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        public string error { get; private set; }

        public long responseCode { get; private set; }

        public bool isNetworkError { get; private set; }

        public bool isHttpError => responseCode >= 400;

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerBuffer() };

        // As in Unity, the string body is URL-escaped whole.
        public static UnityWebRequest Post(string uri, string postData) => Post(uri, Encoding.UTF8.GetBytes(Uri.EscapeDataString(postData)));

        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields) =>
            Post(uri, Encoding.UTF8.GetBytes(string.Join("&", formFields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? "")))));

        static UnityWebRequest Post(string uri, byte[] body) => new UnityWebRequest(uri, "POST")
        {
            uploadHandler = new UploadHandlerRaw(body) { contentType = "application/x-www-form-urlencoded" },
            downloadHandler = new DownloadHandlerBuffer()
        };

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            var task = Send();
            Engine.Web(task, () =>
            {
                try
                {
                    if (task.IsCompletedSuccessfully)
                    {
                        (responseCode, var body) = task.Result;
                        if (isHttpError) error = "HTTP/1.1 " + responseCode;
                        downloadHandler?.Receive(body);
                    }
                    else
                    {
                        isNetworkError = true;
                        error = task.Exception?.GetBaseException().Message ?? "Request timeout";
                        downloadHandler?.Abort();
                    }
                }
                finally { op.Finish(); }
            });
            return op;
        }

        async Task<(long, byte[])> Send()
        {
            var target = new Uri(url);
            if (target.IsFile) return (200, File.ReadAllBytes(target.LocalPath));
            var server = Environment.GetEnvironmentVariable("GAME_SERVER");
            // Only the path and query survive the redirect; scheme, host and port come from the
            // variable.
            if (!string.IsNullOrEmpty(server)) target = new Uri(server.TrimEnd('/') + target.PathAndQuery);
            var request = new HttpRequestMessage(new HttpMethod(method), target);
            if (uploadHandler != null)
            {
                request.Content = new ByteArrayContent(uploadHandler.data);
                if (uploadHandler.contentType != null) request.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
            }
            foreach (var h in headers)
                if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value))
                {
                    request.Content ??= new ByteArrayContent(new byte[0]);
                    request.Content.Headers.Remove(h.Key);
                    request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
            using var response = await client.SendAsync(request);
            return ((long)response.StatusCode, await response.Content.ReadAsByteArrayAsync());
        }

        /// <summary>
        /// Does nothing here; Unity's Dispose releases the request and, by default, its upload and
        /// download handlers.
        /// </summary>
        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerTexture() };
    }

    public class UploadHandler
    {
        internal byte[] data;

        public string contentType { get; set; }
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data ?? new byte[0]; }
    }

    public class DownloadHandler
    {
        public byte[] data { get; private set; }

        public string text => data == null ? null : Encoding.UTF8.GetString(data);

        internal virtual void Receive(byte[] body) => data = body;

        internal virtual void Abort() { }
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public class DownloadHandlerFile : DownloadHandler
    {
        readonly string path;

        public DownloadHandlerFile(string path) { this.path = path; }

        public bool removeFileOnAbort { get; set; }

        internal override void Receive(byte[] body) => File.WriteAllBytes(path, body);

        internal override void Abort()
        {
            if (removeFileOnAbort && File.Exists(path)) File.Delete(path);
        }
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        public DownloadHandlerTexture() { }

        /// <summary>
        /// The readable flag is ignored here; in Unity it decides whether the texture's pixels stay
        /// readable from script.
        /// </summary>
        public DownloadHandlerTexture(bool readable) { }

        public Texture2D texture { get; private set; }

        internal override void Receive(byte[] body)
        {
            base.Receive(body);
            texture = Texture2D.FromBytes(body);
        }

        public static Texture2D GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerTexture)?.texture;
    }

    public class DownloadHandlerAudioClip : DownloadHandler
    {
        readonly string url;

        /// <summary>
        /// audioType is ignored here, though Unity uses it to decode the clip.
        /// </summary>
        public DownloadHandlerAudioClip(string url, AudioType audioType) { this.url = url; }

        public AudioClip audioClip { get; private set; }

        internal override void Receive(byte[] body)
        {
            base.Receive(body);
            audioClip = AudioClip.FromBytes(Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath), body);
        }
    }

    public class DownloadHandlerAssetBundle : DownloadHandler
    {
        readonly uint crc;

        public DownloadHandlerAssetBundle(string url, uint crc) { this.crc = crc; }

        public AssetBundle assetBundle { get; private set; }

        // As in Unity, crc 0 skips the check; any other crc must match the bytes' CRC-32, else no bundle loads.
        internal override void Receive(byte[] body)
        {
            base.Receive(body);
            if (crc == 0 || crc == System.IO.Hashing.Crc32.HashToUInt32(body)) assetBundle = new AssetBundle { data = body };
        }
    }
}
