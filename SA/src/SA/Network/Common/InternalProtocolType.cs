/*
 * Lists internal protocol kinds stored in a single byte, with explicit values from 0 to 8 and None
 * as 0.
 */
namespace SA.Network.Common
{
    public enum InternalProtocolType : byte
    {
        None = 0,
        GameToMaster = 1,
        GameToMessenger = 2,
        DiagnosticsToMaster = 3,
        AdminToGame = 4,
        AdminToMaster = 5,
        Notificator = 6,
        GameClient = 7,
        Internal = 8
    }
}
