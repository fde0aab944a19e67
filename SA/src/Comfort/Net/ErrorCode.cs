namespace Comfort.Net
{
    /// <summary>
    /// Why a connection ended or changed state. A close packet carries the code as one byte.
    /// </summary>
    public enum ErrorCode : byte
    {
        None = 0,
        Disconnected = 1,
        Destroyed = 2,
        ClosedByServer = 3,
        WrongVersion = 4,
        CacheMiss = 5,
        Timeout = 6,
        BadPacket = 7,
    }
}
