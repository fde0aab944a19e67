/*
 * Subwindow parameters that select which settings section to show.
 */
using QUATELOR.Screens;
using QUATELOR.Navigation;
using UI.NScreens;

public class SubwindowSettingsScreenParams : SubwindowScreenParameters
{
	public SettingsMode SectionToShow;
}
