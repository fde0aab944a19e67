/*
 * Opens game screens and dialogs through QUATELORSystem.Instance.ShowScreen. Each method builds
 * the parameter object a screen type expects, mostly from GameClient.Instance state. Parameterless
 * instance methods forward to static overloads with empty ids or default views. Some routes are
 * guarded: IsBuildingScreenAvailable requires the planet's building of a given specialization to
 * have a level above zero and otherwise shows an explanatory dialog, and IsEnoughUnits requires a
 * non-civil unit before the fleet-send and rally screens. Most speed-up overloads work out a title
 * and speed-up type and then pass through one private ShowSpeedUpScreen that raises OnShowSpeedUp
 * before opening the SpeedupContext screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.Base;
using Client.Helpers;
using Client.Wrappers.Tutorial;
using Core;
using Game.GlobalMode.Helpers;
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Screens;
using SA.Shared.Logic.Modules.Timelines;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using static SA.Shared.Logic.Modules.UserLogic.Flights.Fleet;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Utilities;
using UI.NDialogs.DialogMessage;
using UI.NScreens;
using UI.NScreens.EventsScreen;
using UI.NScreens.LeagueScreen;
using UI.NScreens.NBoostCategoriesScreen;
using UI.NScreens.NBuildingScreen;
using UI.NScreens.NFleetConstructionScreen;
using UI.NScreens.NFleetSendScreen;
using UI.NScreens.NHyperBunker.ViewsParams;
using UI.NScreens.NLocalMapScreen;
using UI.NScreens.NMccScreen;
using UI.NScreens.NMessengerScreen;
using UI.NScreens.NMessengerScreen.MessengerChat;
using UI.NScreens.NPromoScreen;
using UI.NScreens.NReportScreen;
using UI.NScreens.NShopScreen;
using UI.NScreens.NSpeedupContextUseScreen;
using UI.NScreens.NTechnologiesScreen;
using UI.NScreens.NWarpComplexScreen;
using UI.NScreens.NWarpComplexScreen.Views;
using UI.NSubScreens.NShareLinkSubScreen;
using UI.NSubScreens.NTwcCurrentRepairSubScreen;
using UnityEngine;
using QUATELOR.Localization;
using QUATELOR;
using UI;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;
using Resources = SA.Shared.Logic.Storable.UserLogic.Resources;

namespace UI.Helpers
{
	public class ShowUIScreen : MonoBehaviour
	{
		/// <summary>
		/// Static and so shared by every ShowUIScreen component; it is raised through
		/// NullCheckInvoke at the start of the private ShowSpeedUpScreen, before the speed-up
		/// parameters are built.
		/// </summary>
		public static Action OnShowSpeedUp;
		
		public void Back()
		{
			QUATELORSystem.Instance.Back();
		}
		
		/// <summary>
		/// Switches the game scene to local map mode, passing clearHistory and showUI as true.
		/// </summary>
		public void ShowBaseScreenAndClearHistory()
		{
			MainApplication.Instance.GetScene<Game.GameSceneManager>().ActivateLocalMapMode(clearHistory: true, showUI: true);
		}

		/// <summary>
		/// The title is the full timeline process name for entityParams at the given level, and the
		/// icon is that entity's default sprite. The constructor takes target before
		/// reqResourcesType, the reverse of this method's parameter order.
		/// </summary>
		public static void ShowResourcesContextUseScreen(Resources reqResources, GameParameters.PrerequisitesParams entityParams, int level, Resources.Type? reqResourcesType = null, ItemTarget target = null)
		{
			var data = new UI.NScreens.NResourcesContextUseScreen.NResourcesContextUseScreenParameters(reqResources, TimelineHelper.GetFullTimelineProcessName(entityParams, level), IconsHelper.GetDefaultEntitySpriteName(entityParams), target, reqResourcesType);
			QUATELORSystem.Instance.ShowScreen(ScreenType.ResourcesContext, data);
		}

		/// <summary>
		/// Passes an empty id, so the construction screen opens without a preselected building.
		/// </summary>
		public void ShowBuildingConstructionScreen()
		{
			ShowBuildingConstructionScreen(string.Empty);
		}

		/// <summary>
		/// Same screen type as the construction screen, but with NEntityScreenParameters and an
		/// empty building id.
		/// </summary>
		public void ShowBaseBuildingsScreen()
		{
			ShowBaseBuildingsScreen(string.Empty);
		}

		/// <summary>
		/// Goes through the static overload, so the tech developer building check still applies.
		/// </summary>
		public void ShowTechnologiesScreen()
		{
			ShowTechnologiesScreen(string.Empty);
		}

		public void ShowPlanetRegister()
		{
			QUATELORSystem.Instance.ShowScreen(ScreenType.PlanetRegister);
		}
		
		
		public void ShowMMCScreen()
		{
			// Opens the MCC screen for the planet from PlanetProvider. ShowFleetFlightScreen opens
			// this same screen when flights exist.
			QUATELORSystem.Instance.ShowScreen(ScreenType.Mcc, new NMccScreenParameters(GameClient.Instance.PlanetProvider.UserPlanet));
		}
		
		public void ShowPlanetSystemScreen()
		{
			// When the galaxy is not ready yet, nothing opens and no message is shown.
			if (GameClient.Instance.UserGalaxy.GalaxyReady)
			{
				GlobalMapModeHelper.ShowMap();
			}
		}
		
		public void ShowQuestsScreenButton()
		{
			ShowQuestsScreen();
		}
		
		public void ShowLeagueScreen()
		{
			QUATELORSystem.Instance.ShowScreen(ScreenType.League, new LeagueScreenParameters());
		}
		
		/// <summary>
		/// Unlike the parameterless instance overload, this does not check GalaxyReady before
		/// focusing the map on the given planet.
		/// </summary>
		public static void ShowPlanetSystemScreen(PlanetId id)
		{
			GlobalMapModeHelper.ShowObjectOnMap(id);
		}
		
		public void OnShowMessengerScreenButton()
		{
			// Matches calling ShowMessengerScreen with null, which also falls back to the channels
			// view.
			ShowMessengerScreen(new NMessengerScreenParameters(NMessengerScreenParameters.View.Channels));
		}

		public static void ShowShareLinkSubScreen(LinkMessage linkMessage)
		{
			QUATELORSystem.Instance.ShowScreen(ScreenType.ShareLink, new NShareLinkSubScreenParams(linkMessage));
		}
		
		public static void ShowReportsScreen()
		{
			QUATELORSystem.Instance.ShowScreen(ScreenType.Reports, new ReportsScreenParameters());
		}

		public static void ShowQuestsScreen()
		{
			QUATELORSystem.Instance.ShowScreen(ScreenType.Quests, new BaseScreenParameters());
		}
		
		public static void ShowQuestsV2Screen()
		{
			QUATELORSystem.Instance.ShowScreen(ScreenType.QuestsV2, new NQuestScreenV2Parameters());
		}

		public static void ShowBoostCategoriesScreen(StartShowingBoostCategoriesFrom category = StartShowingBoostCategoriesFrom.None)
		{
			QUATELORSystem.Instance.ShowScreen(ScreenType.BoostCategories, new NBoostsCategoriesScreenParameters(category));
		}

		public void ShowBoostsScreen()
		{
			QUATELORSystem.Instance.ShowScreen(ScreenType.Boosts);
		}

		public static void ShowShopScreen(ShopScreenViewParams.HeaderTab tab = ShopScreenViewParams.HeaderTab.Shop, ShopScreenViewParams.CategoryTab category = ShopScreenViewParams.CategoryTab.Resources, string highlightedItemId = null)
		{
			QUATELORSystem.Instance.ShowScreen(ScreenType.Shop, new ShopScreenViewParams (tab, category, highlightedItemId));
		}

		public static void ShowEventsScreen()
		{
			QUATELORSystem.Instance.ShowScreen(ScreenType.Events, new EventsScreenViewParams());	
		}
		
		public static void ShowPromoActionsScreen(string promoId = null)
		{
			// The null-conditional makes a missing current promo take the else branch, the same as
			// a promo without included items. promoId itself is not checked.
			if (MainApplication.Instance.InAppSystem.CurrentPromo?.IncludedItems != null)
				QUATELORSystem.Instance.ShowScreen(ScreenType.PromoAction, new NPromoScreenParameters(promoId));
			else
				Debug.LogWarning("<color=lime><b>[SHOW PROMO]</b></color> <color=red>Oooops! Current promo or included items are null!</color>");
		}

		public static void ShowFleetConstructionScreen(string unitId, BuildingParams.SpecializationType specializationType = BuildingParams.SpecializationType.UnitManufacturer, List<UnitParams.CategoryType> allowedCategories = null)
		{
			// Checks only for the unit manufacturer, whatever specializationType is passed. When
			// that building is missing, IsBuildingScreenAvailable has already shown its dialog
			// before the return.
			if(!IsBuildingScreenAvailable(BuildingParams.SpecializationType.UnitManufacturer))
				return;
			QUATELORSystem.Instance.ShowScreen(ScreenType.FleetConstruction, new NFleetConstructionScreenParameters(unitId, specializationType, allowedCategories));
		}

		public static void ShowBuildingConstructionScreen(string buildingId)
		{
			// Null and empty ids both become string.Empty, so the parameters never hold null.
			QUATELORSystem.Instance.ShowScreen(ScreenType.Building, new NBuildingConstructionScreenParameters("Buildings", string.IsNullOrEmpty(buildingId)? string.Empty : buildingId));
		}

		public static void ShowTechnologyScreen(string techID)
		{
			// Needs the tech developer building. When it is missing, the user sees the not-built
			// dialog, or the in-progress dialog if it is the building under construction.
			if(!IsBuildingScreenAvailable(BuildingParams.SpecializationType.TechDeveloper))
				return;
			QUATELORSystem.Instance.ShowScreen(ScreenType.Technology, new NEntityScreenParameters("Technology", string.IsNullOrEmpty(techID)? string.Empty : techID));
		}

		public static void ShowBaseBuildingsScreen(string buildingId)
		{
			// Uses the Building screen type with generic entity parameters and the "Buildings"
			// type key. ShowInfoScreen does the same with a caller-chosen key.
			QUATELORSystem.Instance.ShowScreen(ScreenType.Building, new NEntityScreenParameters("Buildings", string.IsNullOrEmpty(buildingId)? string.Empty : buildingId));
		}

		public static void ShowTechnologiesScreen(string techId)
		{
			// Unlike ShowTechnologyScreen, techId is passed through unchanged, even when null.
			if(!IsBuildingScreenAvailable(BuildingParams.SpecializationType.TechDeveloper))
				return;
			QUATELORSystem.Instance.ShowScreen(ScreenType.Technologies, new NTechnologiesScreenParameters(techId));
		}

		public static void ShowFleetPreparationOneScreen(UserPlanet userPlanet, PlanetId targetPlanet, FlightMissionType missionType)
		{
			// The target id is resolved to a galaxy entity. This route opens FleetSend directly,
			// so it skips the IsEnoughUnits check used by ShowSendFleetScreen.
			QUATELORSystem.Instance.ShowScreen(ScreenType.FleetSend, new NSendFleetScreenParameters(GameClient.Instance.UserGalaxy.GetEntity(targetPlanet), missionType));
		}
		
		public void ShowFlightsScreenDefault()
		{
			ShowFleetFlightScreen(false);
		}

		public static void ShowFleetFlightScreen(bool suppress)
		{
			// With suppress false and zero interactive flights, only a "no flights" message
			// appears. With suppress true, the MCC screen opens even with zero flights.
			if (!suppress && GameClient.Instance.UserProvider.Flights.InteractiveFlightsCount == 0)
			{
				MainApplication.Instance.DialogManager.Show(QUATELORDialogType.Message, new MessageDialogParameters(string.Empty, NLocaleSystem.GetString("FleetFlight_NoFlights"), NLocaleSystem.GetString("Common_OkBtn")));
			}
			else
			{
				QUATELORSystem.Instance.ShowScreen(ScreenType.Mcc, new NMccScreenParameters(GameClient.Instance.PlanetProvider.UserPlanet));
			}
		}

		public static void ShowMessengerScreen(NMessengerScreenParameters parameters = null)
		{
			// A null argument falls back to the channels view.
			if (parameters == null)
			{
				parameters = new NMessengerScreenParameters(NMessengerScreenParameters.View.Channels);
			}

			QUATELORSystem.Instance.ShowScreen(ScreenType.Messenger, parameters);
		}

		public static void ShowReportScreen(int reportIndex)
		{
			// The index must lie within 0 to Count-1; otherwise the method returns silently. For
			// example, with 3 stored reports, index 3 returns here.
			if (reportIndex < 0)
				return;
			if (reportIndex >= GameClient.Instance.ReportStore.Reports.Count)
				return;
			Report report = GameClient.Instance.ReportStore.Reports[reportIndex];
			// A null entry at a valid index is also skipped without any message.
			if (report == null)
				return;
			// The store index goes to the screen along with the report, and the report is shown as
			// an actual result, not a prediction.
			QUATELORSystem.Instance.ShowScreen(ScreenType.Report, new NReportScreenParameters(reportIndex, report, false));
		}
		
		public static void ShowSendFleetScreen(GalaxyEntity target, FlightMissionType type)
		{
			var data = new NSendFleetScreenParameters(target, type);
			// Routed through the private overload so the non-civil unit check runs first.
			ShowSendFleetScreen(data);
		}

		public static void ShowSendFleetForRally(GalaxyPlanet target, RallyModel rallyModel, RallyUser rallyUser)
		{
			// The rally parameters are passed to the same private overload, with the mission fixed
			// to RallyAttack, so rally sends are also blocked when the fleet has only civil units.
			var screenParameters = new RallySendFleetParameters(target, FlightMissionType.RallyAttack, rallyModel, rallyUser);
			ShowSendFleetScreen(screenParameters);
		}

		public static void ShowFakeReportScreen(string questId)
		{
			// Only fake battle reports are searched; the first one whose QuestId matches is used.
			var report = GameClient.Instance.ReportStore.Reports
				.OfType<FakeBattleReport>()
				.FirstOrDefault(r => r.QuestId == questId);
			// When no report matches, nothing opens.
			if (report != null)
				ShowReportScreen(report, false);
		}
		
		public static void ShowReportScreen(Report report, bool isPrediction)
		{
			if (report == null)
				return;
			// Passes -1 as the index, because the report here is given directly rather than looked
			// up by position in the store.
			QUATELORSystem.Instance.ShowScreen(ScreenType.Report, new NReportScreenParameters(-1, report, isPrediction));
		}

		/// <summary>
		/// The shared final step for most speed-up overloads. The item target combines the entity's
		/// id and class with the process's timeline id, and the caller supplies the title and
		/// speed-up type.
		/// </summary>
		private static void ShowSpeedUpScreen(string title, GameParameters.EntityParams entityParams,
			ITimelineProcess timelineProcess, SpeedUpParams.Sufs speedUpSuf, Transform effectTarget = null)
		{
			OnShowSpeedUp.NullCheckInvoke();
			var target = new ItemTarget {Id = entityParams.Id, TargetType = entityParams.Class, TimelineId = timelineProcess.TimelineId};
			var data = new NSpeedupContextUseScreenParameters(timelineProcess, title, IconsHelper.GetDefaultEntitySpriteName(entityParams), target, speedUpSuf, effectTarget);

			QUATELORSystem.Instance.ShowScreen(ScreenType.SpeedupContext, data);
		}

		public static void ShowSpeedUpScreen(GameParameters.EntityParams entityParams,
			ITimelineProcess timelineProcess, Func<uint> instantSpeedUpCost, int nextLvl = -1, Transform effectTarget = null)
		{
			// Null inputs and entities whose speed-up type resolves to Unknown return silently.
			if (entityParams == null || timelineProcess == null)
				return;
			var type = BuildingUIHelper.GetEntitySpeedUpType(entityParams);
			if (type == SpeedUpParams.Sufs.Unknown) return;

			// -1 means "next level". For example, an entity at level 4 gets the title for level 5
			// unless the caller passes a level.
			nextLvl = nextLvl == -1 ? entityParams.Level + 1 : nextLvl;

			string title;
			// For the Unit type, entityParams must be a UnitParams and the process a
			// UnitProduction, or these casts throw. The title then uses the production count
			// instead of a level.
			if (type == SpeedUpParams.Sufs.Unit)
				title = TimelineHelper.GetFullUnitTimelineProcessName((UnitParams)entityParams, ((UnitProduction) timelineProcess).Count);
			else
				title = TimelineHelper.GetFullTimelineProcessName((PrerequisitesParams)entityParams, nextLvl);

			ShowSpeedUpScreen(title, entityParams, timelineProcess, type, effectTarget);
		}
		
		/// <summary>
		/// Looks up the process currently running for the given speed-up type. Any type other than
		/// Construction, Technology or Unit leaves the entity null, and nothing opens.
		/// </summary>
		public static void ShowSpeedUpScreenFor(SpeedUpParams.Sufs type, Func<uint> instantCostFunc, BuildingParams.SpecializationType specializationType = BuildingParams.SpecializationType.UnitManufacturer)
		{
			ActionEntity entityInProcess = null;
			switch (type)
			{
				case SpeedUpParams.Sufs.Construction:
					entityInProcess = GameClient.Instance.PlanetProvider.UserPlanet.ConstructionInProgress;
					break;
				case SpeedUpParams.Sufs.Technology:
					entityInProcess = GameClient.Instance.User.Technologies.ActiveResearch;
					break;
				case SpeedUpParams.Sufs.Unit:
					// Only the Unit case uses specializationType, to choose which production
					// building's active production to read.
					entityInProcess = GameClient.Instance.PlanetProvider.UserPlanet.UnitProductionBuildings.GetActiveProduction(specializationType)
						.Data;
					break;
			}

			if (entityInProcess != null)
			{
				// The same entity serves as both the parameter source and the timeline process,
				// and nextLvl is left at -1, so the title shows the level after the entity's
				// current one.
				ShowSpeedUpScreen(entityInProcess.PrerequisitesParams, entityInProcess, instantCostFunc);
			}
		}

		public static void ShowSpeedUpScreen(UnitProduction unitProduction, ITimelineProcess timelineProcess, Transform effectTarget = null)
		{
			if (unitProduction == null || timelineProcess == null)
				return;
			// The title comes from the whole production, and the speed-up type is always Fleet,
			// not looked up from the parameters.
			var title = TimelineHelper.GetFullTimelineProcessName(unitProduction);
			ShowSpeedUpScreen(title, unitProduction.Params, timelineProcess, SpeedUpParams.Sufs.Fleet, effectTarget);
		}
		
		public static void ShowSpeedUpScreen(Construction construction, ITimelineProcess timelineProcess, Transform effectTarget = null)
		{
			if (construction == null || timelineProcess == null)
				return;
			// The title uses construction.Level as it is, with no +1. The item target, however, is
			// built from construction.Params, not PrerequisitesParams.
			var title = TimelineHelper.GetFullTimelineProcessName(construction.PrerequisitesParams, construction.Level);
			ShowSpeedUpScreen(title, construction.Params, timelineProcess, SpeedUpParams.Sufs.Construction, effectTarget);
		}

		public static void ShowCurrentRepairScreen(UnitRepair unitRepair)
		{
			// PushToHistory is set to false on the parameters before the repair screen opens.
			var prms = new SSParamsCurentRepair(unitRepair){PushToHistory = false};
			QUATELORSystem.Instance.ShowScreen(ScreenType.TwcCurrentRepair, prms);
		}
		
		public static void ShowSpeedUpScreen(UnitRepair unitRepairProcess, Timeline<UserTimelineId> timelineProcess)
		{
			// A repair that is already complete opens nothing, the same as a null repair.
			if (unitRepairProcess == null || unitRepairProcess.IsComplete)
				return;
			
			var title = NLocaleSystem.GetString("twc_repair_process");
			// Builds the parameters directly instead of using the private overload, so
			// OnShowSpeedUp is not raised for repairs. The target id is the repair's timeline id
			// as a string, with the entity type Unit.
			var data = new NSpeedupContextUseScreenParameters(
				unitRepairProcess,
				title,
				IconsHelper.GetRepairSpriteName(),
				new ItemTarget { Id = unitRepairProcess.TimelineId.ToString(), TimelineId = unitRepairProcess.TimelineId, TargetType = GameParameters.EntityParams.EntityType.Unit },
				SpeedUpParams.Sufs.UnitRepair,
				null,
				false);

			QUATELORSystem.Instance.ShowScreen(ScreenType.SpeedupContext, data);
		}

		public static void ShowInfoScreen(string type, string entityId)
		{
			QUATELORSystem.Instance.ShowScreen(ScreenType.Building, new NEntityScreenParameters(type, entityId));
		}

		public static void ShowCorporationMainScreen()
		{
			QUATELORSystem.Instance.ShowScreen(ScreenType.CorporationMain, new BaseScreenParameters());
		}

		/// <summary>
		/// *warp complex button.
		/// </summary>
		public static void ShowTwcScreen(WarpComplexScreenView.ViewComposition viewComposition = WarpComplexScreenView.ViewComposition.WarpBeacons)
		{
			// Needs the TWC building before the warp complex screen opens. The view defaults to
			// the warp beacons composition.
			if(!IsBuildingScreenAvailable(BuildingParams.SpecializationType.TWC))
				return;
			QUATELORSystem.Instance.ShowScreen(ScreenType.Twc, new WarpComplexScreenParams(){ViewComposition = viewComposition});
		}
		
		public static void ShowHBunkerScreen()
		{
			// Needs the bunker building before the hyper bunker screen opens.
			if(!IsBuildingScreenAvailable(BuildingParams.SpecializationType.Bunker))
				return;
			QUATELORSystem.Instance.ShowScreen(ScreenType.HyperBunker, new SParamsBunker());
		}

		public static void ShowRewardScreen()
		{
			QUATELORSystem.Instance.ShowScreen(ScreenType.RewardCenter, new RewardCenterScreenParameters());
		}

		public static void ShowRallyScreen(GalaxyPlanet rallyTarget)
		{
			// Opens the rally screen only when the fleet has at least one non-civil unit;
			// otherwise IsEnoughUnits has already shown its dialog.
			if (IsEnoughUnits())
			{
				QUATELORSystem.Instance.ShowScreen(ScreenType.Rally, new RallyScreenParameters(rallyTarget));
			}
		}

		public static void ShowRallyListScreen(JointMissionType missionType)
		{
			// Opens the rally list with no unit or building check.
			QUATELORSystem.Instance.ShowScreen(ScreenType.RallyList,new RallyListScreenParams(missionType));
		}

		private static void ShowSendFleetScreen(NSendFleetScreenParameters screenParams)
		{
			// The shared gate for ShowSendFleetScreen and ShowSendFleetForRally.
			if (IsEnoughUnits())
			{
				QUATELORSystem.Instance.ShowScreen(ScreenType.FleetSend, screenParams);
			}
		}
		
		/// <summary>
		/// Reads the fleet from User.Planets.Planet and counts units whose category is not Civil. A
		/// fleet made only of civil units counts as zero, so a "no units" dialog appears and false
		/// is returned.
		/// </summary>
		private static bool IsEnoughUnits()
		{
			var units = GameClient.Instance.User.Planets.Planet.Fleet.Units
				.Where(x => x.Params.Category != GameParameters.UnitParams.CategoryType.Civil).ToList();
			
			bool result = units.Count != 0;
			if (!result)
				MainApplication.Instance.DialogManager.Show(QUATELORDialogType.Message, new MessageDialogParameters(NLocaleSystem.GetString("messagedialog_fleetsendscreen_nounit_title"), NLocaleSystem.GetString("messagedialog_fleetsendscreen_nounit"), NLocaleSystem.GetString("Common_OkBtn")));
			return result;
		}

		/// <summary>
		/// Has three outcomes. If the building level is above zero, it returns true with no dialog.
		/// If the building under construction has the same specialization, it shows a
		/// construction-in-progress dialog and returns false. Otherwise, it shows a generic "not
		/// built" popup and returns false.
		/// </summary>
		private static bool IsBuildingScreenAvailable(BuildingParams.SpecializationType specializationType)
		{
			var client = GameClient.Instance;
			var userPlanet = client.PlanetProvider.UserPlanet;
			var buildingsModule = userPlanet.BuildingsModule;
			int resBuildingLvl = buildingsModule.GetBuildingLevel(specializationType);
			if (resBuildingLvl > 0)
				return true;

			// Reached only at level zero, such as when the first level of this building type is
			// still under construction.
			var entityInProcess = GameClient.Instance.User.Planets.Planet.ConstructionInProgress;
			if (entityInProcess != null && entityInProcess.Params.Specialization == specializationType)
			{
				UserPlanetHelper.ShowDialogFirstLevelConstructionProcessInTheWay(entityInProcess);
				return false;
			}

			// Looks up the level-1 parameters only to get a name for the popup. If none exist, the
			// specialization's enum name is used as the id.
			var buildingParams = GameParameters.GameParams.Instance.GetBuilding(specializationType, 1);
			string id = buildingParams?.Id ?? specializationType.ToString();

			// The localized popup text is a format string with the building's display name filled
			// into its placeholder.
			string message = string.Format(NLocaleSystem.GetString("Popup_BuildingIsNotBuilt"), CommonUIHelpers.GetBuildingName(id));
			MainApplication.Instance.DialogManager.Show(QUATELORDialogType.Message, new MessageDialogParameters(string.Empty, message, NLocaleSystem.GetString("Common_OkBtn")));
			return false;
		}
	}
}
