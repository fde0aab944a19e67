/*
 * Carries the target galaxy entity and mission type into the send-fleet screen.
 */
using Client.Helpers;
using QUATELOR.Navigation;
using QUATELOR.Screens;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UI.NScreens.NLocalMapScreen;
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Modules.UserLogic.Flights;

namespace UI.NScreens.NFleetSendScreen {
public class NSendFleetScreenParameters : BaseScreenParameters {
public GalaxyEntity GalaxyEntity;
public FlightMissionType MissionType;
/// <summary>
/// Not set by the constructor, so it starts null; the view writes it when unit details open and
/// sets it back to null when they close.
/// </summary>
public string DetailsUnitId;

public NSendFleetScreenParameters(GalaxyEntity galaxyEntity, FlightMissionType missionType) {
GalaxyEntity = galaxyEntity;
MissionType = missionType;
}
}
}
