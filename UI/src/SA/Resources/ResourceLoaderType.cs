/*
 * Names resource loader kinds: local, delayed, CDN and remote.
 */
namespace SA.Resources
{
    public enum ResourceLoaderType
    {
        Local,
        Delayed,
        Cdn,
        Remote
    } 
}
