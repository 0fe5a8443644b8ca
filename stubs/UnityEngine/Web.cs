// Stand-in for the Unity engine (networking: UnityWebRequest, DownloadHandler*, WWW, WWWForm, AsyncOperation): real HTTP
// through System.Net.Http, done synchronously inside the send call so a run is repeatable, to the address that
// StandInSettings.MapUrl gives. Any host other than 127.0.0.1/localhost after mapping fails at once as a network error.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool isDone { get; set; }
        public float progress { get; set; }
    }

    public class WWWForm
    {
        readonly StringBuilder body = new StringBuilder();
        public void AddField(string fieldName, string value) =>
            body.Append(body.Length > 0 ? "&" : "").Append(WebUtility.UrlEncode(fieldName)).Append('=').Append(WebUtility.UrlEncode(value));
        public byte[] data => Encoding.UTF8.GetBytes(body.ToString());
    }

    // Fetches on construction; a file:// URL or a plain path is read from disk.
    public class WWW : IDisposable
    {
        public byte[] bytes { get; }
        public string error { get; }
        public bool isDone => true;
        public string text => bytes == null ? "" : Encoding.UTF8.GetString(bytes);
        public void Dispose() { }

        /// <summary>
        /// Unlike Unity's WWW, which loads in the background and reports isDone false until the
        /// load ends, this constructor blocks until the fetch or file read is over, so isDone is
        /// always true once the object exists.
        /// </summary>
        public WWW(string url)
        {
            if (url.StartsWith("file://") || !url.Contains("://"))
            {
                string path = url.StartsWith("file://") ? Uri.UnescapeDataString(url.Substring("file://".Length)) : url; // file:////x is read as //x
                Debug.Log("[Web] FILE " + path);
                if (File.Exists(path)) bytes = File.ReadAllBytes(path); else error = "Cannot open file " + path;
                return;
            }
            var r = WebSend.Send("GET", url, null, 0);
            bytes = r.body;
            error = r.error;
        }
    }

    static class WebSend
    {
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false, AllowAutoRedirect = false }) { Timeout = Timeout.InfiniteTimeSpan };

        internal struct Result { public long code; public byte[] body; public string error; public bool networkError; }

        internal static Result Send(string method, string url, byte[] body, int timeoutSeconds)
        {
            string mapped = StandInSettings.MapUrl(url);
            Uri uri;
            if (!Uri.TryCreate(mapped, UriKind.Absolute, out uri) || !(uri.Host == "127.0.0.1" || uri.Host == "localhost"))
            {
                Debug.Log("[Web] " + method + " " + url + " -> refused (not a local address)");
                return new Result { networkError = true, error = "Cannot resolve destination host" };
            }
            var request = new HttpRequestMessage(new HttpMethod(method), uri);
            if (body != null) request.Content = new ByteArrayContent(body) { Headers = { { "Content-Type", "application/x-www-form-urlencoded" } } };
            try
            {
                using var cts = timeoutSeconds > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeoutSeconds)) : new CancellationTokenSource();
                using var response = client.Send(request, cts.Token);
                var data = response.Content.ReadAsByteArrayAsync(cts.Token).GetAwaiter().GetResult();
                int code = (int)response.StatusCode;
                Debug.Log("[Web] " + method + " " + mapped + " -> " + code);
                return new Result { code = code, body = data, error = code >= 400 ? "HTTP/1.1 " + code + " " + response.ReasonPhrase : null };
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException)
            {
                Debug.Log("[Web] " + method + " " + mapped + " -> failed: " + e.Message);
                return new Result { networkError = true, error = e is OperationCanceledException ? "Request timeout" : "Cannot connect to destination host" };
            }
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; protected set; }
        public string text => data == null ? null : Encoding.UTF8.GetString(data);
        internal virtual void Receive(byte[] body) => data = body;
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public class DownloadHandlerFile : DownloadHandler
    {
        readonly string path;
        public DownloadHandlerFile(string path) { this.path = path; }
        internal override void Receive(byte[] body)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, body);
        }
    }

    public class UnityWebRequest : IDisposable
    {
        public string url, method;
        public int timeout;
        public bool chunkedTransfer;
        public DownloadHandler downloadHandler;
        byte[] uploadData;
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError => responseCode >= 400;
        public bool isDone { get; private set; }
        public float downloadProgress => isDone ? 1 : 0;

        public UnityWebRequest(string url, string method = "GET") { this.url = url; this.method = method; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerBuffer() };

        public static UnityWebRequest Post(string uri, WWWForm formData) =>
            new UnityWebRequest(uri, "POST") { downloadHandler = new DownloadHandlerBuffer(), uploadData = formData.data };

        /// <summary>
        /// Unlike Unity, where SendWebRequest returns at once and the transfer finishes on later
        /// frames, this stub runs the whole request before returning. responseCode, error and the
        /// handler's data are therefore already set on return, and the returned operation is
        /// already done with progress 1.
        /// </summary>
        public AsyncOperation SendWebRequest()
        {
            var r = WebSend.Send(method, url, uploadData, timeout);
            responseCode = r.code;
            error = r.error;
            isNetworkError = r.networkError;
            if (!r.networkError) downloadHandler?.Receive(r.body);
            isDone = true;
            return new AsyncOperation { isDone = true, progress = 1 };
        }

        public AsyncOperation Send() => SendWebRequest();
        public void Dispose() { }
    }
}
