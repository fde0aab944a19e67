/*
 * Runs one HTTP request on the thread pool with a shared HttpClient and hands the result back
 * through main-thread polling. StartRequest either takes bytes from TryGetCached or starts Send on
 * a worker. Send fills status, headers, Bytes and error fields, calls OnLoaded, and sets _finished
 * last. Update is polled on the main thread. The first call after _finished runs Complete and
 * raises one of OnDone or OnError; later calls only return true. Dispose cancels a running send
 * and drops the handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace SA.Network.WebRequestBridge
{
    /// <summary>
    /// One HTTP request. It runs off the main thread once started; Update, polled on the main
    /// thread, reports when it has ended and raises OnDone or OnError there, once.
    /// </summary>
    public class WebRequestBase : IDisposable
    {
        /// <summary>
        /// One static HttpClient serves every request, and no timeout is set here, so HttpClient's
        /// default applies. Its expiry arrives as an OperationCanceledException.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient();

        private readonly string _method;
        private readonly UrlRequestHeader[] _headers;
        private CancellationTokenSource _cancellation;
        private Task _task;
        /// <summary>
        /// Written by the worker and read by Update on the main thread. Being volatile, the write
        /// in Send's finally is seen without a lock, after the other result fields were written.
        /// </summary>
        private volatile bool _finished;
        private volatile float _progress;
        /// <summary>
        /// Used only on the main thread. It makes Complete and the handlers run once, even though
        /// Update keeps returning true.
        /// </summary>
        private bool _reported;

        public event Action<WebRequestBase> OnDone;
        public event Action<WebRequestBase> OnError;

        public WebRequestBase(string url, string method, byte[] requestBody, string contentType,
            UrlRequestHeader[] headers)
        {
            Url = url;
            _method = method;
            // A null body or header list becomes an empty array, so Send needs no null checks.
            RequestBody = requestBody ?? new byte[0];
            ContentType = contentType;
            _headers = headers ?? new UrlRequestHeader[0];
            ResponseHeaders = new Dictionary<string, string>();
        }

        public string Url { get; private set; }

        public byte[] RequestBody { get; private set; }

        public string ContentType { get; private set; }

        public byte[] Bytes { get; protected set; }

        public long StatusCode { get; private set; }

        public Dictionary<string, string> ResponseHeaders { get; private set; }

        public LoaderErrorCode ErrorCode { get; protected set; }

        public string ErrorMessage { get; protected set; }

        /// <summary>
        /// Only bundle requests carry an asset bundle.
        /// </summary>
        public virtual AssetBundle AssetBundle
        {
            get { return null; }
        }

        public float Progress
        {
            get { return _progress; }
        }

        public void StartRequest()
        {
            // A second call is ignored, whether the first is still running, has finished or was
            // served from cache.
            if (_task != null)
            {
                return;
            }

            byte[] cached;
            if (TryGetCached(out cached))
            {
                Bytes = cached;
                _progress = 1f;
                _finished = true;
                // A cache hit finishes at once. No thread starts, StatusCode stays 0, no headers
                // are filled and OnLoaded is skipped, but the next Update still runs Complete and
                // OnDone.
                _task = Task.CompletedTask;
                return;
            }

            _cancellation = new CancellationTokenSource();
            var token = _cancellation.Token;
            // The same token is handed to Task.Run and, inside Send, to SendAsync.
            _task = Task.Run(() => Send(token), token);
        }

        private async Task Send(CancellationToken token)
        {
            try
            {
                using (var message = new HttpRequestMessage(new HttpMethod(_method), Url))
                {
                    // Only non-GET methods attach RequestBody; a GET never sends a body.
                    if (_method != "GET")
                    {
                        message.Content = new ByteArrayContent(RequestBody);
                        if (!string.IsNullOrEmpty(ContentType))
                        {
                            // Content-Type is a content header, so it is added to message.Content
                            // rather than message.Headers. TryAddWithoutValidation accepts the
                            // value without parsing it.
                            message.Content.Headers.TryAddWithoutValidation("Content-Type", ContentType);
                        }
                    }

                    foreach (var header in _headers)
                    {
                        // The boolean result is ignored, so a header the request message will not
                        // take is simply not sent.
                        message.Headers.TryAddWithoutValidation(header.Name, header.Value);
                    }

                    using (var response = await Client.SendAsync(message, token).ConfigureAwait(false))
                    {
                        StatusCode = (long)response.StatusCode;
                        foreach (var header in response.Headers.Concat(response.Content.Headers))
                        {
                            // Response and content headers go into one dictionary. A name seen
                            // again overwrites the earlier entry, and multiple values are joined
                            // with commas.
                            ResponseHeaders[header.Key] = string.Join(",", header.Value);
                        }

                        // The body is read even for error statuses, but it is kept only on
                        // success.
                        var bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        if (!response.IsSuccessStatusCode)
                        {
                            // A non-success status leaves Bytes unset and skips OnLoaded.
                            Fail(LoaderErrorCode.Unspecified, "HTTP " + StatusCode + " " + response.ReasonPhrase);
                            return;
                        }

                        // Bytes is set before OnLoaded, so the body stays readable even if a
                        // subclass fails the request there.
                        Bytes = bytes;
                        OnLoaded(bytes);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation by Dispose and HttpClient timeouts both end here and are reported
                // as Timeout.
                Fail(LoaderErrorCode.Timeout, "Request cancelled or timed out");
            }
            catch (Exception e)
            {
                // Any other failure, including an exception thrown by OnLoaded, is recorded with
                // its message.
                Fail(LoaderErrorCode.Unspecified, e.Message);
            }
            finally
            {
                // Runs on every path, so Update always eventually sees the request as ended.
                // _finished is written last so the other fields are in place first.
                _progress = 1f;
                _finished = true;
            }
        }

        /// <summary>
        /// Runs off the main thread with the downloaded body; a subclass may check and store it.
        /// </summary>
        protected virtual void OnLoaded(byte[] bytes)
        {
        }

        /// <summary>
        /// A subclass that caches its body hands it over here instead of downloading it.
        /// </summary>
        protected virtual bool TryGetCached(out byte[] bytes)
        {
            bytes = null;
            return false;
        }

        /// <summary>
        /// Runs on the main thread once the body arrived, before OnDone; returning false turns the
        /// request into a failure.
        /// </summary>
        protected virtual bool Complete()
        {
            return true;
        }

        /// <summary>
        /// Only records the error; a later Fail overwrites an earlier one. The request still ends
        /// through Send's finally or Complete, and Update reports the error.
        /// </summary>
        protected void Fail(LoaderErrorCode code, string message)
        {
            ErrorCode = code;
            ErrorMessage = message;
        }

        /// <summary>
        /// True once the request has ended, successfully or not.
        /// </summary>
        public bool Update()
        {
            if (!_finished)
            {
                return false;
            }

            if (!_reported)
            {
                _reported = true;
                // Complete runs only when no error is recorded. If it returns false without
                // calling Fail, a generic error is set; a subclass that called Fail keeps its own
                // code, such as InvalidBundle from BundleWebRequest.
                if (ErrorCode == LoaderErrorCode.None && !Complete() && ErrorCode == LoaderErrorCode.None)
                {
                    Fail(LoaderErrorCode.Unspecified, "Response rejected");
                }

                // The handler is chosen from ErrorCode after Complete has run, so exactly one of
                // the two events fires.
                var handler = ErrorCode == LoaderErrorCode.None ? OnDone : OnError;
                if (handler != null)
                {
                    handler(this);
                }
            }

            return true;
        }

        public virtual void Dispose()
        {
            // Cancels only a send still running; a cache hit never created a token source.
            if (_cancellation != null && !_finished)
            {
                _cancellation.Cancel();
            }

            // Dropping the handlers means a request disposed before Update reports will raise
            // neither event.
            OnDone = null;
            OnError = null;
        }
    }
}
