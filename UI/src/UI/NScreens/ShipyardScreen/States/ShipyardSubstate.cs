/*
 * Shipyard substates: a normal view or a stats view.
 */
namespace UI.NScreens.ShipyardScreen.States
{
	public enum ShipyardSubstate
	{
		Normal,
		Stats
	}
}
