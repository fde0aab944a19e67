// Stand-in for UnityEngine.Networking.UnityWebRequest and UnityEngine.WWW / WWWForm: real HTTP through HttpClient.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine.Networking
{
    internal static class Http
    {
        internal static readonly HttpClient Client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        internal class Result
        {
            public long Code; public byte[] Body = new byte[0]; public string Error;
            public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        internal static async Task<Result> Send(string method, string url, byte[] body, string contentType, IDictionary<string, string> headers, int timeoutSeconds, CancellationToken abort)
        {
            var r = new Result();
            try
            {
                using (var msg = new HttpRequestMessage(new HttpMethod(method), url))
                using (var cts = CancellationTokenSource.CreateLinkedTokenSource(abort))
                {
                    if (timeoutSeconds > 0) cts.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
                    if (body != null)
                    {
                        msg.Content = new ByteArrayContent(body);
                        if (!string.IsNullOrEmpty(contentType)) msg.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                    }
                    if (headers != null)
                        foreach (var h in headers)
                            if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value) && msg.Content != null)
                            { msg.Content.Headers.Remove(h.Key); msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value); }
                    using (var resp = await Client.SendAsync(msg, cts.Token).ConfigureAwait(false))
                    {
                        r.Code = (long)resp.StatusCode;
                        r.Body = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        foreach (var h in resp.Headers.Concat(resp.Content.Headers)) r.Headers[h.Key] = string.Join(", ", h.Value);
                        if (!resp.IsSuccessStatusCode) r.Error = $"HTTP/1.1 {(int)resp.StatusCode} {resp.ReasonPhrase}";
                    }
                }
            }
            catch (OperationCanceledException) { r.Error = abort.IsCancellationRequested ? "Request aborted" : "Request timeout"; r.Code = 0; }
            catch (Exception e) { r.Error = (e.InnerException ?? e).Message; r.Code = 0; }
            return r;
        }
    }

    public class DownloadHandler : IDisposable
    {
        internal byte[] m_Data;
        public bool isDone { get; internal set; }
        public byte[] data => m_Data;
        public string text => m_Data == null ? null : Encoding.UTF8.GetString(m_Data);
        public void Dispose() { }
    }
    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public class UploadHandler : IDisposable
    {
        internal byte[] m_Data;
        public byte[] data => m_Data;
        public string contentType { get; set; }
        public void Dispose() { }
    }
    public sealed class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { m_Data = data; } }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET", kHttpVerbPOST = "POST", kHttpVerbPUT = "PUT", kHttpVerbDELETE = "DELETE", kHttpVerbHEAD = "HEAD";
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>();
        readonly CancellationTokenSource m_Abort = new CancellationTokenSource();
        Http.Result m_Result;
        volatile bool m_Done;
        UnityWebRequestAsyncOperation m_Op;

        public UnityWebRequest() { }
        public UnityWebRequest(string url) { this.url = url; }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        { this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler; }

        public string url { get; set; }
        public Uri uri { get => new Uri(url); set => url = value.ToString(); }
        public string method { get; set; } = kHttpVerbGET;
        public int timeout { get; set; }
        /// <summary>
        /// chunkedTransfer, useHttpContinue and redirectLimit are stored but never passed to the
        /// request in this stub, while Unity applies them; redirects follow HttpClient's own
        /// defaults.
        /// </summary>
        public bool chunkedTransfer { get; set; }
        public bool useHttpContinue { get; set; }
        public int redirectLimit { get; set; } = 32;
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;
        public bool isDone => m_Done;
        public long responseCode => m_Result?.Code ?? -1;
        public string error => m_Result?.Error;
        public bool isNetworkError => m_Done && m_Result.Code == 0 && m_Result.Error != null;
        public bool isHttpError => m_Done && m_Result.Code >= 400;
        public Result result => !m_Done ? Result.InProgress : isNetworkError ? Result.ConnectionError : isHttpError ? Result.ProtocolError : Result.Success;
        /// <summary>
        /// Progress stays 0 until the request ends and then jumps to 1 in this stub, unlike Unity,
        /// which reports the fraction transferred so far.
        /// </summary>
        public float downloadProgress => m_Done ? 1 : 0;
        public float uploadProgress => m_Done ? 1 : 0;
        public ulong downloadedBytes => (ulong)(m_Result?.Body.Length ?? 0);

        public void SetRequestHeader(string name, string value) => m_Headers[name] = value;
        public string GetRequestHeader(string name) => m_Headers.TryGetValue(name, out var v) ? v : null;
        public string GetResponseHeader(string name) => m_Result != null && m_Result.Headers.TryGetValue(name, out var v) ? v : null;
        public Dictionary<string, string> GetResponseHeaders() => m_Result?.Headers;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // A second call returns the same operation without sending again in this stub, unlike
            // Unity, which throws InvalidOperationException once a request has already been sent.
            if (m_Op != null) return m_Op;
            m_Op = new UnityWebRequestAsyncOperation { webRequest = this };
            m_Op.m_DoneProbe = () => m_Done;
            var body = uploadHandler?.data;
            var type = uploadHandler?.contentType;
            if (type == null && m_Headers.TryGetValue("Content-Type", out var ct)) type = ct;
            Task.Run(async () =>
            {
                var r = await Http.Send(method, url, body, type, m_Headers, timeout, m_Abort.Token).ConfigureAwait(false);
                if (downloadHandler == null) downloadHandler = new DownloadHandlerBuffer();
                downloadHandler.m_Data = r.Body;
                downloadHandler.isDone = true;
                m_Result = r;
                m_Done = true;
                EngineLoop.Post(m_Op.Complete);
            });
            return m_Op;
        }
        public AsyncOperation Send() => SendWebRequest();
        public void Abort() => m_Abort.Cancel();
        /// <summary>
        /// Dispose does nothing in this stub, unlike Unity, which releases the request and disposes
        /// its handlers when disposeDownloadHandlerOnDispose and disposeUploadHandlerOnDispose are
        /// set.
        /// </summary>
        public void Dispose() { }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        public static UnityWebRequest Delete(string uri) => new UnityWebRequest(uri, kHttpVerbDELETE);
        public static UnityWebRequest Head(string uri) => new UnityWebRequest(uri, kHttpVerbHEAD);
        public static UnityWebRequest Put(string uri, string body) => Put(uri, Encoding.UTF8.GetBytes(body ?? ""));
        public static UnityWebRequest Put(string uri, byte[] body) => new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(body) { contentType = "application/octet-stream" });
        public static UnityWebRequest Post(string uri, string postData)
            => new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(Uri.EscapeDataString(postData ?? "")).ToArray()) { contentType = "application/x-www-form-urlencoded" });
        public static UnityWebRequest Post(string uri, WWWForm form)
        {
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(form.data) { contentType = form.headers["Content-Type"] });
        }
        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            var f = new WWWForm(); foreach (var p in formFields) f.AddField(p.Key, p.Value); return Post(uri, f);
        }
        public static string EscapeURL(string s) => Uri.EscapeDataString(s);
        public static string UnEscapeURL(string s) => Uri.UnescapeDataString(s);
    }
}

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
        readonly List<(string name, byte[] data, string file, string mime)> m_Files = new List<(string, byte[], string, string)>();
        readonly string m_Boundary = "----EngineBoundary" + Guid.NewGuid().ToString("N");

        public void AddField(string fieldName, string value) => m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        /// <summary>
        /// The encoding argument is ignored and the value is always written as UTF-8 in this stub,
        /// unlike Unity, which encodes the value with the given encoding.
        /// </summary>
        public void AddField(string fieldName, string value, Encoding e) => AddField(fieldName, value);
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public void AddBinaryData(string fieldName, byte[] contents) => AddBinaryData(fieldName, contents, "file.dat", "application/octet-stream");
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) => AddBinaryData(fieldName, contents, fileName, "application/octet-stream");
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) => m_Files.Add((fieldName, contents, fileName, mimeType));

        public Dictionary<string, string> headers => new Dictionary<string, string>
        {
            ["Content-Type"] = m_Files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=\"" + m_Boundary + "\""
        };

        public byte[] data
        {
            get
            {
                if (m_Files.Count == 0)
                    return Encoding.UTF8.GetBytes(string.Join("&", m_Fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))));
                var ms = new System.IO.MemoryStream();
                void W(string s) { var b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
                foreach (var f in m_Fields) W($"--{m_Boundary}\r\nContent-Disposition: form-data; name=\"{f.Key}\"\r\n\r\n{f.Value}\r\n");
                foreach (var f in m_Files)
                {
                    W($"--{m_Boundary}\r\nContent-Disposition: form-data; name=\"{f.name}\"; filename=\"{f.file}\"\r\nContent-Type: {f.mime}\r\n\r\n");
                    ms.Write(f.data, 0, f.data.Length); W("\r\n");
                }
                W($"--{m_Boundary}--\r\n");
                return ms.ToArray();
            }
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly UnityWebRequest m_Request;
        public WWW(string url) : this(url, null, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData, headers, null) { }
        WWW(string url, byte[] postData, Dictionary<string, string> headers, object _)
        {
            this.url = url;
            m_Request = new UnityWebRequest(url, postData == null ? "GET" : "POST", new DownloadHandlerBuffer(), postData == null ? null : new UploadHandlerRaw(postData));
            if (headers != null) foreach (var h in headers) m_Request.SetRequestHeader(h.Key, h.Value);
            if (postData != null && (headers == null || !headers.ContainsKey("Content-Type"))) m_Request.uploadHandler.contentType = "application/x-www-form-urlencoded";
            m_Request.SendWebRequest();
        }
        public string url { get; }
        public bool isDone => m_Request.isDone;
        public override bool keepWaiting => !m_Request.isDone;
        public float progress => isDone ? 1 : 0;
        public float uploadProgress => isDone ? 1 : 0;
        public string error => !isDone ? null : m_Request.error;
        public byte[] bytes => isDone ? m_Request.downloadHandler.data ?? new byte[0] : new byte[0];
        public string text => isDone ? m_Request.downloadHandler.text ?? "" : "";
        public int bytesDownloaded => bytes.Length;
        public Dictionary<string, string> responseHeaders => isDone ? m_Request.GetResponseHeaders() ?? new Dictionary<string, string>() : new Dictionary<string, string>();
        public Texture2D texture { get { var t = new Texture2D(2, 2); if (isDone) t.LoadImage(bytes); return t; } }
        public Texture2D textureNonReadable => texture;
        /// <summary>
        /// Returns a new empty clip and never decodes the downloaded bytes in this stub, unlike
        /// Unity, which builds the clip from the response data.
        /// </summary>
        public AudioClip GetAudioClip() => new AudioClip();
        public void LoadImageIntoTexture(Texture2D tex) { if (isDone) tex.LoadImage(bytes); }
        public void Dispose() => m_Request.Abort();
        public static string EscapeURL(string s) => Uri.EscapeDataString(s);
        public static string UnEscapeURL(string s) => Uri.UnescapeDataString(s);
    }
}
