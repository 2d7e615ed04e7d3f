// Stand-in for the Unity engine's web requests: real HTTP, sent when SendWebRequest is called.
// UNITY_HOST_MAP maps host names to other addresses, e.g.
// "games-hub.example=http://127.0.0.1:5000;ip-api.com=http://127.0.0.1:5000"; the host may also
// set UnityWebRequest.hostMap itself.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public void Dispose() { }
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class DownloadHandler : IDisposable
    {
        public byte[] data { get; internal set; } = new byte[0];
        public string text => Encoding.UTF8.GetString(data);
        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        public static readonly Dictionary<string, string> hostMap = ReadHostMap();
        /// <summary>
        /// Every request here times out after ten seconds, whereas Unity's default timeout of zero
        /// waits without limit.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();
        public bool disposeDownloadHandlerOnDispose { get; set; }
        public bool disposeUploadHandlerOnDispose { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }

        static Dictionary<string, string> ReadHostMap()
        {
            var map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in (Environment.GetEnvironmentVariable("UNITY_HOST_MAP") ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = pair.Split('=', 2);
                if (parts.Length == 2)
                    map[parts[0].Trim()] = parts[1].Trim();
            }
            return map;
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri, method = "GET" };
        public static UnityWebRequest Post(string uri, string postData)
            => new UnityWebRequest { url = uri, method = "POST", uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData ?? "")) };
        public static UnityWebRequest Put(string uri, string bodyData)
            => new UnityWebRequest { url = uri, method = "PUT", uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(bodyData ?? "")) };

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        static string Route(string address)
        {
            var uri = new Uri(address);
            if (!hostMap.TryGetValue(uri.Host, out var target))
                return address;
            return target.TrimEnd('/') + uri.PathAndQuery;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                var request = new HttpRequestMessage(new HttpMethod(method), Route(url));
                if (uploadHandler?.data != null && method != "GET")
                {
                    request.Content = new ByteArrayContent(uploadHandler.data);
                    if (headers.TryGetValue("Content-Type", out var type))
                        request.Content.Headers.TryAddWithoutValidation("Content-Type", type);
                }
                foreach (var h in headers)
                    if (h.Key != "Content-Type")
                        request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using (var response = client.Send(request))
                {
                    responseCode = (long)response.StatusCode;
                    downloadHandler.data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (responseCode >= 400)
                    {
                        isHttpError = true;
                        error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                // Unity's own texts for a request that got no answer.
                isNetworkError = true;
                error = e is TaskCanceledException ? "Request timeout"
                    : (e as HttpRequestException)?.HttpRequestError == HttpRequestError.NameResolutionError ? "Cannot resolve destination host"
                    : "Cannot connect to destination host";
            }
            // SendWebRequest blocks until the answer or the failure arrives and returns an
            // operation that is already done. Unity returns at once and completes the operation on
            // a later frame.
            return new UnityWebRequestAsyncOperation { isDone = true };
        }

        /// <summary>
        /// Nothing is released here, and both dispose flags are ignored; they are false by default
        /// here but true in Unity. Unity disposes the handlers as those flags say.
        /// </summary>
        public void Dispose() { }
    }
}
