/*
 * Declares a pool of reference-type objects, where Pop takes one out and Push hands one back.
 */
namespace SA.Common.SharedProviders
{
    public interface ISharedPool<T> where T : class
    {
        T Pop();
        void Push(T list);
    }
}
