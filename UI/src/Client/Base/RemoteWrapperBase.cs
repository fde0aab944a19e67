using System;

namespace Client.Base
{
    /// <summary>
    /// One request waiting in a RequestsQueue: the call that sends it, whether the queue waits for
    /// its reply, and whether a request that got no reply in time is sent again.
    /// </summary>
    public abstract class RemoteWrapperBase
    {
        protected RemoteWrapperBase(string tag, ActionConfig config)
        {
            Tag = tag;
            Config = config;
        }

        public string Tag { get; private set; }

        public ActionConfig Config { get; private set; }

        /// <summary>
        /// True once the reply arrived (or at once for a request that expects none).
        /// </summary>
        public bool Completed { get; protected set; }

        public int Attempts { get; private set; }

        public DateTime SentAt { get; private set; }

        public virtual bool Retriable
        {
            get { return false; }
        }

        public void Send()
        {
            Attempts++;
            SentAt = DateTime.UtcNow;
            SendInternal();
        }

        protected abstract void SendInternal();

        public override string ToString()
        {
            return GetType().Name + "(" + Tag + ", attempts: " + Attempts + ")";
        }
    }

    /// <summary>
    /// A request with a reply: the request code is handed a callback that it calls when the reply
    /// comes, and only the first call counts.
    /// </summary>
    public class RemoteRequestWrapper : RemoteWrapperBase
    {
        private readonly Action<Action> _request;
        private readonly bool _retriable;

        public RemoteRequestWrapper(Action<Action> request, string tag, ActionConfig config, bool retriable)
            : base(tag, config)
        {
            _request = request;
            _retriable = retriable;
        }

        public override bool Retriable
        {
            get { return _retriable; }
        }

        protected override void SendInternal()
        {
            _request(() => Completed = true);
        }
    }

    /// <summary>
    /// A one-way request: sent in its turn, with nothing to wait for.
    /// </summary>
    public class RemoteImmediateWrapper : RemoteWrapperBase
    {
        private readonly Action _request;

        public RemoteImmediateWrapper(Action request, string tag)
            : base(tag, new ActionConfig(0f))
        {
            _request = request;
        }

        protected override void SendInternal()
        {
            Completed = true;
            _request();
        }
    }
}
