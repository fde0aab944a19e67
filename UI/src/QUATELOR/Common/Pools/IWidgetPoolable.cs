/*
 * Marks pooled widgets with initialize, deinitialize and deactivate calls.
 */
namespace QUATELOR.Common.Pools
{
    public interface IWidgetPoolable
    {
        void Initialize();
        void Deinitialize();
        void Deactivate();
    }
}
