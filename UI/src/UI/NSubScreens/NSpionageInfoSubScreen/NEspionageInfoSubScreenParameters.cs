using QUATELOR.Screens;

namespace UI.NSubScreens.NSpionageInfoSubScreen
{
	/// <summary>
	/// Parameters for the espionage sub-screen, carrying the target galaxy entity and a flight,
	/// classed as a subwindow.
	/// </summary>
	public class NEspionageInfoSubScreenParameters : AbstractScreenParameters
	{
		public override ScreenClass Class { get { return ScreenClass.Subwindow; } }
		
		public SA.Shared.Logic.Modules.UserLogic.Flights.IFlight Flight;
		public SA.Shared.Logic.Modules.World.GalaxyLogic.GalaxyEntity Entity;
		
		/// <summary>
		/// Every comparison returns I_AM_SUBWINDOW, whatever the other parameters are.
		/// </summary>
		protected override ScreenParametersCompareResult CompareWithImpl(AbstractScreenParameters screenParameters)
		{
			return ScreenParametersCompareResult.I_AM_SUBWINDOW;
		}
	}
}
