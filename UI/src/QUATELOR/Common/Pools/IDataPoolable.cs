/*
 * Marks pooled data objects that can be deactivated when returned.
 */
namespace QUATELOR.Common.Pools
{
    public interface IDataPoolable
    {
        void Deactivate();
    }
}
