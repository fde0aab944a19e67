/*
 * Describes a named HTTP field whose content can be rendered as a string.
 */
namespace SA.Network
{
    public interface IHttpField
    {
        string Name { get; }
        string ContentToString();
    }
}
