/*
 * Exposes the back-route button of a view.
 */
namespace QUATELOR.Navigation
{
    public interface IBackRouteOwner
    {
        UIButton BackRouteBtn { get; }
    }
}
