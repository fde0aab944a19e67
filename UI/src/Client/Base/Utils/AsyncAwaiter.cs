using UnityEngine;

namespace Client.Base.Utils
{
    /// <summary>
    /// A coroutine wait that ends when Complete is called or when its timeout (real time) runs
    /// out; which of the two happened is read from IsComplete and IsTimeout. One instance is
    /// reused: StartAndReset arms it again.
    /// </summary>
    public class AsyncAwaiter : CustomYieldInstruction
    {
        private float _deadline;
        private bool _started;

        public bool IsComplete { get; private set; }

        public bool IsTimeout
        {
            get { return _started && !IsComplete && _deadline > 0f && Time.realtimeSinceStartup >= _deadline; }
        }

        public override bool keepWaiting
        {
            get { return _started && !IsComplete && !IsTimeout; }
        }

        /// <summary>
        /// Arms the awaiter; a timeout of zero or less never times out.
        /// </summary>
        public void StartAndReset(float timeoutS)
        {
            IsComplete = false;
            _started = true;
            _deadline = timeoutS > 0f ? Time.realtimeSinceStartup + timeoutS : 0f;
        }

        public void Complete()
        {
            IsComplete = true;
        }

        /// <summary>
        /// Disarms the awaiter, so that a coroutine waiting on it goes on.
        /// </summary>
        public void Clear()
        {
            _started = false;
            IsComplete = false;
            _deadline = 0f;
        }
    }
}
