namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// Result of making an asynchronous API call.
    /// </summary>
    public interface Result
    {
        /// <summary>Gets the Status object associated with this Result.</summary>
        Status getStatus();
    }
}
