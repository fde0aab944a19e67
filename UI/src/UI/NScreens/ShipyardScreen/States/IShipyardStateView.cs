/*
 * Shipyard state view, entered with string-based view parameters, then exited.
 */
namespace UI.NScreens.ShipyardScreen.States
{
	public interface IShipyardStateView
	{
		void Enter (ViewParams<string> parameters);

		void Exit ();
	}
}
