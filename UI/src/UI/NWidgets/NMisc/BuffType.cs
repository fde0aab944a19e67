/*
 * Buff kinds for widgets: shield, war and resources.
 */
namespace UI.NWidgets.NMisc
{
	public enum BuffType
	{
		Shield,
		War,
		Resources
	}
}
