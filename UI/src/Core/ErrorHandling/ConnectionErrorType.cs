/*
 * Connection error codes: BaseError is 0 and the rest run without gaps from NoInternet at 3001 to
 * Other at 3007.
 */
namespace Core.ErrorHandling
{
    public enum ConnectionErrorType
    {
        BaseError           = 0,
        NoInternet          = 3001,
        TimeoutWithServer   = 3002,
        ServerMaintenance   = 3003,
        UnSync              = 3004,
        ClosedByServer      = 3005,
        ClientNull          = 3006,
        Other               = 3007,
    }
}
