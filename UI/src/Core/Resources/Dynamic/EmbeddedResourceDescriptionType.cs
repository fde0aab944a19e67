/*
 * Marks an embedded resource as Local, the default, or as coming from a Bundle.
 */
namespace Core.Resources.Dynamic
{
    public enum EmbeddedResourceDescriptionType
    {
        Local,
        Bundle,
    }
}
