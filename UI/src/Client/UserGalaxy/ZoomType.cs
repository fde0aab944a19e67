/*
 * Three zoom levels; Max comes first, so it is the default value 0.
 */
namespace Client.UserGalaxy
{
    public enum ZoomType
    {
        Max,
        Average,
        Min,
    }
}
