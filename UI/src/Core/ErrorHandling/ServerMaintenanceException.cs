/*
 * Builds a server maintenance error from either a game or a connection error type, passing null as
 * the second base argument.
 */
namespace Core.ErrorHandling
{
    public class ServerMaintenanceException : BaseNoExternalReportException
    {
        public ServerMaintenanceException(GameErrorType error) : base(error, null)
        {
        }

        public ServerMaintenanceException(ConnectionErrorType error) : base(error, null)
        {
        }
    }
}
