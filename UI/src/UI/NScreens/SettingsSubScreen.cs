/*
 * Settings subscreen that reports ScreenType.PlayerSettings to the screen system.
 */
using QUATELOR.Localization;
using QUATELOR.Screens;

namespace UI.NScreens
{
	public class SettingsSubScreen : QUATELORSubScreenMVVM<SubwindowScreenParameters>
	{

		public override ScreenType ScreenType => ScreenType.PlayerSettings;
	}
}
