/*
 * Its single member is written in lower case with underscores, so ToString() yields
 * error_messenger_unavailable exactly.
 */
namespace QUATELOR.Localization
{
    public enum MessengerErrorStrings
    {
        error_messenger_unavailable
    }
}
