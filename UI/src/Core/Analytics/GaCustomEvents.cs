namespace Core.Analytics
{
    /// <summary>
    /// Ids of the custom analytics events that the client reports by number.
    /// </summary>
    public enum GaCustomEvents
    {
        LoginError = 1
    }
}
