/*
 * Serialises requests to the server. Update sends queued wrappers in order until one is left
 * waiting for its reply, then holds the queue until that reply arrives, checking its timeout on
 * every call. Requests can be added only between Init and Uninit, and Uninit drops both waiting
 * and in-flight requests. Timeout starts and ends are reported to the shared
 * GameClientConnectionStatus along with the current request and the rest of the queue.
 */
using System;
using System.Collections.Generic;
using Core.ErrorHandling;

namespace Client.Base
{
    /// <summary>
    /// Sends requests one at a time, in the order they were added, pumped by Update. A request
    /// with a reply holds the queue until its callback runs. A request still unanswered after its
    /// timeout marks the connection as timing out; a retriable one is then sent again. Immediate
    /// requests are sent in their turn and do not hold the queue.
    /// </summary>
    public class RequestsQueue
    {
        public const float DefaultTimeoutS = 15f;

        private readonly GameClientConnectionStatus _status;
        private readonly Queue<RemoteWrapperBase> _queue = new Queue<RemoteWrapperBase>();
        private RemoteWrapperBase _current;
        private bool _inited;

        public RequestsQueue(GameClientConnectionStatus status)
        {
            _status = status;
        }

        /// <summary>
        /// Counts the in-flight request as well as the waiting ones.
        /// </summary>
        public int Count
        {
            get { return _queue.Count + (_current != null ? 1 : 0); }
        }

        public void Init()
        {
            _inited = true;
        }

        public void Uninit()
        {
            _inited = false;
            _queue.Clear();
            _current = null;
        }

        public void AddDefaultRequest(Action<Action> request, string tag)
        {
            Add(new RemoteRequestWrapper(request, tag, new ActionConfig(DefaultTimeoutS), false));
        }

        public void AddDefaultRetriableRequest(Action<Action> request, string tag)
        {
            Add(new RemoteRequestWrapper(request, tag, new ActionConfig(DefaultTimeoutS), true));
        }

        public void AddImmediateRequest(Action request, string tag)
        {
            Add(new RemoteImmediateWrapper(request, tag));
        }

        private void Add(RemoteWrapperBase wrapper)
        {
            // Requests added before Init or after Uninit are dropped without notice.
            if (!_inited)
            {
                return;
            }

            _queue.Enqueue(wrapper);
        }

        public void Update()
        {
            if (!_inited)
            {
                return;
            }

            if (_current != null)
            {
                if (_current.Completed)
                {
                    // Closes any timeout report for this request, then falls through so the next
                    // requests go out in the same Update.
                    _status.TimeoutingEnd(_current, _queue);
                    _current = null;
                }
                else
                {
                    CheckTimeout();
                    return;
                }
            }

            while (_current == null && _queue.Count > 0)
            {
                var next = _queue.Dequeue();
                try
                {
                    // Immediate wrappers complete inside Send, so the loop keeps sending; a reply
                    // request whose callback already ran during Send is not held either.
                    next.Send();
                }
                catch (Exception e)
                {
                    // A request that throws while sending is logged and skipped, and the loop
                    // moves on to the next one.
                    GameError.Silent(GameErrorType.GameClientErr, "RequestFailed", next + " " + e);
                    continue;
                }

                if (!next.Completed)
                {
                    _current = next;
                }
            }
        }

        private void CheckTimeout()
        {
            var timeout = _current.Config.Timeout;
            // A timeout of zero or less never expires. Example: with the default of 15 s, the
            // check first passes once 15 s of UTC time have gone by since SentAt.
            if (timeout <= 0f || (DateTime.UtcNow - _current.SentAt).TotalSeconds < timeout)
            {
                return;
            }

            _status.TimeoutingStart(_current, _queue);
            // Send resets SentAt and increments Attempts, so a retriable request gets another full
            // timeout. A non-retriable one keeps its SentAt, so TimeoutingStart repeats on every
            // later Update until the reply arrives.
            if (_current.Retriable)
            {
                uLogger.Log("Request " + _current + " timed out, sending again", uLogLevel.Warning);
                _current.Send();
            }
        }
    }
}
