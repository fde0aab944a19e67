/*
 * Declares an id source; out makes it covariant, so for reference-type ids a generator of a
 * derived type can serve as one of its base type.
 */
namespace SA.Network.Common.Abstract
{
    public interface IIdGenerator<out T>
    {
        T GetId();
    }
}
