/*
 * Names the target platforms; Android, value 0, is the default.
 */
namespace SA.Configuration
{
    public enum PlatformType
    {
        Android,
        Develop,
        Ios,
        Web,
        Amazon
    }
}
