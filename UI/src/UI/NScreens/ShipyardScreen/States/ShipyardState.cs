/*
 * Top-level shipyard states: production, progress, locked and activate.
 */
namespace UI.NScreens.ShipyardScreen.States
{
	public enum ShipyardState
	{
		Production,
		Progress,
		Locked,
		Activate,
	}
}
