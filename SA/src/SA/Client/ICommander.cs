/*
 * Declares a client commander whose only member is a parameterless Open call.
 */
namespace SA.Client
{
    public interface ICommander
    {
        void Open();
    }
}
