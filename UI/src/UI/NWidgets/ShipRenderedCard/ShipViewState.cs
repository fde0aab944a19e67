/*
 * Ship card display states, including locked and stats combinations and hidden.
 */
namespace UI.NWidgets.ShipRenderedCard
{
	public enum ShipViewState
	{
		Normal, Locked, Stats, LockedStats, Hide
	}
}
