/*
 * Error-reporting base for the communication classes. Each error is written to SerializationLog
 * when one exists, then logged through uLogger, then passed as an Exception to every subscribed
 * OnError callback.
 */
using System;
using System.Collections.Generic;
using AdvancedBinary;
using Comfort.Communication;
using Comfort.Logs;

namespace Comfort.Communication.Core
{
	public class CommunicationErrorHandler : ICommunicationErrorHandler
	{
		private readonly List<Action<Exception>> _errorCallbacks = new List<Action<Exception>>();

		public CommunicationErrorHandler()
		{
		}
		public event Action<Exception> OnError
		{
			add
			{
				// Subscriptions are kept in a list guarded by its own lock, which
				// RaiseCommunicationError also takes.
				lock (_errorCallbacks)
				{
					_errorCallbacks.Add(value);
				}
			}
			remove
			{
				lock (_errorCallbacks)
				{
					_errorCallbacks.Remove(value);
				}
			}
		}
		public void Error(string message)
		{
			var log = SerializationLog.Instance;
			if (log != null)
				log.Error(message);
			
			RaiseCommunicationError(message);
		}

		public void Error(Exception e)
		{
			var log = SerializationLog.Instance;
			if (log != null)
				log.Error(e);
			
			RaiseCommunicationError(e);
		}

		public void ErrorFormat(string format, params object[] @params)
		{
			Error(string.Format(format, @params));
		}

		protected void RaiseCommunicationError(string message)
		{
			RaiseCommunicationError(new Exception(message));
		}

		protected void RaiseCommunicationError(Exception exception)
		{
			uLogger.Log("Communication Error: "+exception, uLogLevel.Error);
			Action<Exception>[] callbacks;
			lock (_errorCallbacks)
			{
				// With no subscribers, the error still reaches the Unity console.
				if (_errorCallbacks.Count==0)
					UnityEngine.Debug.LogError(exception);
				// Callbacks run on a copy taken under the lock, so a callback may subscribe or
				// unsubscribe without altering the loop.
				callbacks = _errorCallbacks.ToArray();
			}
			foreach (var errorCallback in callbacks)
				errorCallback(exception);
		}
	}
}
