/*
 * Base for one HTTP request. Load attaches a WebRequestBase, starts it now or after a delay, and
 * registers the loader with AsyncMgr, whose per-frame Update polls Done until the request finishes
 * or the loader is closed. When the request ends, LoaderOnDone runs the subclass's Parse to choose
 * between the Complete and Error events. LoaderOnError copies the request's error code and message
 * before raising Error. Each event fires at most once per load, since both are cleared after
 * either is raised.
 */
using System;
using System.Collections.Generic;
using SA.Network.WebRequestBridge;
using UnityEngine;
using Object = UnityEngine.Object;
using System.Text;

namespace SA.Network
{
	public abstract class RequestLoader
	{
		public event Action<RequestLoader> Complete;
		public event Action<RequestLoader> Error;

		private float _timeToStart;
		private bool _dalayedStart = false;
		private bool _printLoadedData = false;
		
		protected string _errorMessage;
		protected WebRequestBase _loader;
		protected LoaderErrorCode _errorCode;
		protected abstract bool Parse();

		public string ActionName { get; protected set; }
		public LoaderErrorCode ErrorCode { get { return _errorCode; } }
		public string ErrorMessage { get { return _errorMessage + ": " + ActionName; } }
		public byte[] Bytes { get { return _loader ==null ? null : _loader.Bytes; } }

		protected string _rawData = string.Empty;
		public string RawData {
			get {
				// The decoded UTF-8 text is cached, but an empty result counts as uncached, so an
				// empty body is decoded again on each read.
				if (string.IsNullOrEmpty(_rawData)) {
					if (_loader.Bytes != null) {
						_rawData = System.Text.Encoding.UTF8.GetString (_loader.Bytes);
					} else {
						_rawData = string.Empty;
					}
				}
				return _rawData;
			}
		}
		public Dictionary<string,string> ResponseHeaders{ get { return _loader.ResponseHeaders; } }
		public WebRequestBase WebRequest{ get { return _loader; } }

		protected RequestLoader(string actionName, bool printLoadedData)
		{
			ActionName = actionName;
			_printLoadedData = printLoadedData;
		}

		public void Load(WebRequestBase request, float unityTimeToStart)
		{
			// Closing first disposes any earlier request, so a loader can be reused for a new
			// Load.
			Close();
			_rawData = string.Empty;

			_loader = request;
			_loader.OnDone += LoaderOnDone;
			_loader.OnError += LoaderOnError;

			// unityTimeToStart is compared with Time.time in Done, so it is an absolute game time:
			// with Time.time at 10, passing 12 starts the request on the first poll after
			// Time.time exceeds 12.
			if (unityTimeToStart <= 0.0f)
			{
				StartLoading();
			}
			else
			{
				_dalayedStart = true;
				_timeToStart = unityTimeToStart;
			}

			AsyncMgr.Instance.AddLoading(this);
		}

		private void StartLoading()
		{
			PrintLoadDebug();
			_loader.StartRequest();
		}

		public void Load(WebRequestBase request)
		{
			Load(request, 0);
		}

		protected virtual void PrintLoadDebug()
		{
			string postString = System.Text.Encoding.UTF8.GetString (_loader.RequestBody);
			if (!string.IsNullOrEmpty (postString)) {
				Debug.Log ("    -> Send (" + _loader.Url + ") body:\n" + postString);
			} else {
				Debug.Log ("    -> Send (" + _loader.Url + ")");
			}
		}

		protected virtual void PrintLoadedDebug()
		{
			if (_printLoadedData) {
				Debug.Log ("    <- Response (" + _loader.Url + ") received:\n" + RawData);
			} else {
				Debug.Log ("    <- Response (" + _loader.Url + ") received");
			}
		}

		/**
		   Возвращает true, если запрос загружен и данные доступны.
			Если неудача при загрузке запроса или парсинге данных -
			все равно возвращается true, запрос считается обработанным
		 */
		internal bool Done()
		{
			if (_dalayedStart && _timeToStart < Time.time)
			{
				_dalayedStart = false;
				StartLoading();
				// Returning false on the starting frame keeps the loader active, so later polls
				// reach the request's own Update.
				return false;
			}
			if (_dalayedStart) {
				return false;
			}
			// A closed loader reports done, so AsyncMgr removes it from its active list.
			return _loader ==null ? true : _loader.Update();
		}

		public bool Close()
		{
			_dalayedStart = false;
			bool wasUnloading = false;

			if (_loader != null)
			{
				_loader.Dispose();
				_loader = null;
				wasUnloading = true;
			}
			return wasUnloading;
		}

		public float GetProgress()
		{
			return (_loader == null) ? 0.0f : _loader.Progress;
		}

		private void LoaderOnDone(WebRequestBase request)
		{
			UnsubscribeLoader();
			PrintLoadedDebug();
			if(Parse())
			{
				InvokeOnComplete();
			}
			else
			{
				InvokeOnError();
			}
		}

		protected void UnsubscribeLoader()
		{
			_loader.OnDone -= LoaderOnDone;
			_loader.OnError -= LoaderOnError;
		}

		protected void InvokeOnError()
		{
			if (Error != null)
				Error(this);
			// Clearing both events after either fires releases subscribers and keeps a handler
			// from running twice.
			Complete = null;
			Error = null;
		}

		protected void InvokeOnComplete()
		{
			if (Complete != null)
				Complete(this);
			Complete = null;
			Error = null;
		}

		private void LoaderOnError(WebRequestBase request)
		{
			UnsubscribeLoader();
			_errorCode = _loader.ErrorCode;
			_errorMessage = _loader.ErrorMessage;
			InvokeOnError();
		}
	}
}
