/*
 * Declares a tab option that can be activated.
 */
namespace QUATELOR.Widgets.Deprecated.NTabs
{
    public interface ITabOption
    {
        void Activate();
    }
}
