/*
 * Declares the view lifecycle calls; Deactivate takes an instantly flag that defaults to false.
 */
namespace QUATELOR.Common.BaseMVVM
{
    public interface IViewBase
    {
        void Initialize();
        void Deinitialize();
        void Deactivate(bool instantly = false);
    }
}
