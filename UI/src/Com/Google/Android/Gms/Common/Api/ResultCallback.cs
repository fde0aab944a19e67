namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// A callback for the result of an asynchronous method.
    /// </summary>
    /// <typeparam name="R">Result passed to the callback.</typeparam>
    public interface ResultCallback<R> where R : Result
    {
        /// <summary>
        /// Called when a PendingResult is complete.
        /// </summary>
        /// <param name="result">The result of the pending operation.</param>
        void onResult(R result);
    }
}
