/*
 * An unbounded ObjectPool that calls Sanitize on each item before storing it. It has no factory,
 * so Take still returns null when the pool is empty.
 */
namespace SA.Shared.Logic.Utilities
{
    public class SanitizableObjectPool<T> : ObjectPool<T> where T : class, ISanitizable
    {
        public SanitizableObjectPool() : base(-1)
        {
        }

        public override void Release(T item)
        {
            item.Sanitize();
            base.Release(item);
        }
    }
}
