/*
 * Runs one HTTP call with retries, then routes the response through response handlers before
 * reporting to the caller. Start builds either a POST carrying common fields (platform, version,
 * lang, requestId) plus any subclass fields, or a GET, and loads it through a RawLoader. Network
 * errors are retried with the helper's delays up to MaxRetries, and then Error fires. A successful
 * load stores the headers and body, parses the body as JSON, and passes it to the request's own
 * handler, else the common handler, else straight to Complete. SetHelper must be called before any
 * request starts, because URL and field building use _helper.
 */
using System;
using System.Collections.Generic;
using SA;
using SA.Common;
using SA.Network;
using SA.Network.WebRequestBridge;
using Server;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace SA.Server
{
    public class HttpRequest : ITask<HttpRequest>
    {
        protected readonly string _debugInfo;

        /// <summary>
        /// Shared by all instances. Each send, retries included, increments it after the POST
        /// fields are built, so the first request sends 1 and the next sends 2.
        /// </summary>
        private static int _requestId = 1;

        protected static IHttpRequestHelper _helper;
        private  static ResponseHandler _commonRespHandler;
        private ResponseHandler _respHandler;
        /// <summary>
        /// -1 means no version; only GET requests use this value.
        /// </summary>
        private readonly int _version = -1;
        private static bool _addTimeGlobal = true;
        protected readonly string _method;
        protected SA.Network.RequestLoader _request;
        private int _currentLoadingAttempt;
        private LoaderErrorCode? _errorCode;
        private bool _addTime;
        public Dictionary<string, string> ResponseHeaders { get; private set; }
        public string ResponseBody { get; private set; }
        public Dictionary<string,object> JsonBody { get; private set; }
        protected bool _printLoadedData = true;

        public bool PrintLoadedData
        {
            get { return _printLoadedData; }
            set { _printLoadedData = value; }
        }

        public int Priority { get; private set; }

        public HttpRequest(UrlType url, string debugName)
        {
            _debugInfo = debugName;
            Url = url;
            // Requests default to POST, and any other method string builds a GET.
            _method = "POST";
        }
        
        public HttpRequest(UrlType url, string debugName, string method) : this(url, debugName)
        {
            _method = method;
        }
        
        public HttpRequest(UrlType url, string debugName, string method, int version) : this(url, debugName, method)
        {
            _version = version;
        }

        public static void SetCommonHandler(ResponseHandler respHandler)
        {
            _commonRespHandler = respHandler;
        }
        
        public void SetHandler(ResponseHandler respHandler)
        {
            _respHandler = respHandler;
        }

        protected UrlType Url { get; private set; }

        // external handlers
        public Action<HttpRequest> Complete { get; set; }
        public Action<HttpRequest> Error { get; set; }

        public LoaderErrorCode ErrorCode
        {
            get
            {
                // A code set after retries run out overrides the live loader's code.
                if (_errorCode != null)
                {
                    return (LoaderErrorCode)_errorCode;
                }
                if (_request != null)
                {
                    return _request.ErrorCode;
                }
                return LoaderErrorCode.None;
            }
        }

        public static void DiableAddingTimeGlobal()
        {
            _addTimeGlobal = false;
        }

        protected void EnableAddingTime()
        {
            _addTime = true;
        }

        public static void SetHelper(IHttpRequestHelper helper)
        {
            _helper = helper;
        }

        public void Start()
        {
            SendWebRequest(0f);
        }

        private void SendWebRequest(float time)
        {
            // The request is rebuilt on every send, so each retry carries fresh base fields and a
            // new requestId.
            WebRequestBase webRequest = _method == "POST" ? CreatePostRequest() : CreateGetRequest();
            if (string.IsNullOrEmpty(webRequest.Url))
            {
                Debug.LogWarning(string.Format("Can't create request with following params:\nurl: {0}\nmethod: {1}\nversion: {2}", Url, _method, _version));
                // With an empty URL nothing is loaded, and neither Complete nor Error fires.
                return;
            }
            _requestId++;
            _request = CreateLoader();
            _request.Error += LoaderOnError;
            _request.Complete += LoaderOnComplete;
            if (time <= 0f)
            {
                // A positive delay becomes an absolute start time on Unity's game clock.
                _request.Load(webRequest);
            }
            else
            {
                _request.Load(webRequest, Time.time + time);
            }
        }

        protected virtual RequestLoader CreateLoader()
        {
            var loader = new RawLoader(_debugInfo, PrintLoadedData);
            return loader;
        }

        private WebRequestBase CreatePostRequest()
        {
            List<IHttpField> httpFields = GenerateBaseFields();
            List<IHttpField> requestFields = GenerateRequestFields();
            if (requestFields != null)
            {
                httpFields.AddRange(requestFields);
            }
            return WebRequestFactory.Instance.CreateWebRequest(_helper.GetUrl(Url), _helper, httpFields, new UrlRequestHeader[0]);
        }

        private WebRequestBase CreateGetRequest()
        {
            if (_version >= 0)
            {
                return WebRequestFactory.Instance.CreateWebRequest(_helper.GetUrl(Url), _version);
            }
            return WebRequestFactory.Instance.CreateWebRequest(_helper.GetUrl(Url));
        }

        private List<IHttpField> GenerateBaseFields()
        {
            var commonFields = new List<IHttpField>
            {
                new HttpVariable("platform", _helper.Platform),
                new HttpVariable("version", _helper.Version),
                new HttpVariable("lang", _helper.Lang),
                new HttpVariable("requestId", _requestId.ToString())
            };
            return commonFields;
        }

        protected virtual List<IHttpField> GenerateRequestFields()
        {
            return null;
        }

        private void LoaderOnError(RequestLoader requestLoader)
        {
            // A malformed JSON response is reported at once, with no retry, and the request is
            // neither disposed nor detached.
            if (requestLoader.ErrorCode == LoaderErrorCode.WrongJson)
            {
                if (Error != null)
                {
                    Error(this);
                }
                return;
            }

            // The failed request is disposed and detached before any retry so the old loader
            // cannot call back.
            requestLoader.WebRequest.Dispose();
            Debug.Log("Dispose request");
            
            requestLoader.Error -= LoaderOnError;
            requestLoader.Complete -= LoaderOnComplete;
            
            // Example: with MaxRetries 2, attempts 0 and 1 retry after GetRetryDelay(0) and
            // GetRetryDelay(1). The third failure finds the counter at 2 and raises Error, so
            // there are three sends in all.
            if (_currentLoadingAttempt < _helper.MaxRetries)
            {
                SendWebRequest(_helper.GetRetryDelay(_currentLoadingAttempt));
                
                Debug.LogWarning($"{_currentLoadingAttempt} net fail. retry after {_helper.GetRetryDelay(_currentLoadingAttempt)} seconds. ({requestLoader.ActionName})\nError message: {requestLoader.ErrorMessage}");
            }
            else
            {
                Debug.LogWarning($"{_currentLoadingAttempt} network fails. {Url}. {requestLoader.ErrorCode}");
                // Once retries run out, the reported code is always Timeout, whatever the last
                // failure was; the real code appears only in the log.
                _errorCode = LoaderErrorCode.Timeout;
                
                if (Error != null)
                {
                    Error(this);
                }
            }
            // The counter rises after the retry is scheduled, so the delay and the log refer to
            // the attempt that just failed.
            _currentLoadingAttempt++;
        }

        private void LoaderOnComplete(RequestLoader requestLoader)
        {
            requestLoader.Error -= LoaderOnError;
            requestLoader.Complete -= LoaderOnComplete;
            ResponseHeaders = requestLoader.ResponseHeaders;
            ResponseBody = requestLoader.RawData;
            try
            {
                // A parse exception is swallowed, so a non-JSON body still completes. A JSON value
                // that is not an object gives null.
                JsonBody = JsonFx.Json.JsonReader.Deserialize(ResponseBody) as Dictionary<string, object>;
            }
            catch { }
            // The per-request handler takes precedence over the common one, and Complete fires
            // directly only when neither exists.
            if (_respHandler != null)
            {
                HandleResponse(_respHandler);
            }
            else
            {
                if (_commonRespHandler != null)
                {
                    HandleResponse(_commonRespHandler);
                }
                else
                {
                    if (Complete != null)
                    {
                        Complete(this);
                    }
                }
            }
        }

        private void HandleResponse(ResponseHandler handler)
        {
            handler.HandleDone += RespHandlerOnHandleDone;
            handler.Handle(this);
        }

        private void RespHandlerOnHandleDone(bool b)
        {
            // Detaches from whichever handler was used; unsubscribing from the other one is
            // harmless.
            if (_respHandler != null)
            {
                _respHandler.HandleDone -= RespHandlerOnHandleDone;
            }
            if (_commonRespHandler != null)
            {
                _commonRespHandler.HandleDone -= RespHandlerOnHandleDone;
            }

            if (b)
            {
                if (Complete != null)
                {
                    Complete(this);
                }
            }
            else
            {
                // If a handler rejects the response, both callbacks are cleared, so the caller
                // hears neither Complete nor Error.
                Complete = null;
                Error = null;
            }
        }

        public void Stop()
        {
            // Detaches and closes the current loader, including one waiting on a delayed retry, so
            // no callback follows.
            if (_request != null)
            {
                _request.Error -= LoaderOnError;
                _request.Complete -= LoaderOnComplete;
                _request.Close();           
                _request = null;
            }
        }
    }
}
