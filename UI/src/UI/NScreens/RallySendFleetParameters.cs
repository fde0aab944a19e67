/*
 * Fleet-send screen parameters that also carry the rally user and rally model; RallyModel is
 * settable because the view model creates it on first fleet selection.
 */
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace UI.NScreens
{
	public class RallySendFleetParameters : NFleetSendScreen.NSendFleetScreenParameters
	{
		public RallySendFleetParameters(GalaxyEntity galaxyEntity, FlightMissionType missionType, RallyModel rallyModel, RallyUser rallyUser) : base(galaxyEntity, missionType)
		{
			RallyUser = rallyUser;
			RallyModel = rallyModel;
		}

		public RallyUser RallyUser { get; }
		public RallyModel RallyModel { get; set; }
	}
}
