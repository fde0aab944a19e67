/*
 * Guides the player through screens toward a quest's or an event rule's destination by
 * highlighting one button or building at a time. A start target built from the current screen and
 * an end target built from the quest type or the event function string go to NavigationMap for a
 * list of screens. Only the step from the first screen to the second is turned into a
 * StepSequence, and PaintButton highlights one element of it. When the screen changes,
 * CheckIfOffRoute rebuilds the navigation if the new screen is still on the path, or ends it
 * through Uninit. On arrival, quest navigation builds a final click sequence or a galaxy search,
 * while other navigation stops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core;
using Core.ErrorHandling;
using Game;
using Game.Common.Modes;
using Game.LocalMode;
using Game.LocalMode.Behaviour.Buildings;
using Game.LocalMode.Helpers;
using QUATELOR.Screens;
using QUATELOR.Widgets;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams;
using SA.Shared.Logic.Modules.UserLogic.Quests.Quests;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UI.NScreens.NBuildingScreen;
using UI.NScreens.NFleetConstructionScreen;
using UI.NScreens.NLocalMapScreen;
using UI.NScreens.NTechnologyScreen;
using UnityEngine;

namespace QUATELOR.Navigation
{
	public class UINavigationSystem
	{
		/// <summary>
		/// Ordered UI elements for the current step. PaintButton scans them from last to first, so
		/// a later entry wins whenever it is already usable on screen.
		/// </summary>
		public class StepSequence
		{
			public readonly List<ElementTarget> ElementTargets = new List<ElementTarget>();

			public StepSequence() : base()
			{
			}

			public StepSequence(ButtonTarget buttonTarget) : base()
			{
				ElementTargets.Add(buttonTarget);
			}

			public StepSequence(BuildingTarget buildingTarget) : base()
			{
				ElementTargets.Add(buildingTarget);
			}
		}

		/// <summary>
		/// The single element currently highlighted. Every replacement removes the old highlight
		/// through UINavigationSystemHelper first, so two highlights never coexist.
		/// </summary>
		public HighlightedElement HighlightedElement { get; set; }

		private readonly GalaxyEntitySearch _galaxyEntitySearch;
		private readonly NavigationMap _navigationMap = new NavigationMap();

		/// <summary>
		/// Kept so that CheckIfOffRoute and GoToNextStepInSequence can rebuild an event route on
		/// each screen change without the caller passing the string again.
		/// </summary>
		private string _eventRuleFunctionString;
		/// <summary>
		/// The quest being guided. It stays set through rebuilds because CreateQuestNavigation
		/// falls back to it when no quest is passed.
		/// </summary>
		private UserQuest _userQuest;
		private List<ScreenTarget> _path;
		private StepSequence _sequence;
		/// <summary>
		/// Lets PaintButton move the camera to a building at most once per StartQuestNavigation.
		/// Rebuilds through CreateQuestNavigation do not reset it, so later steps don't refocus.
		/// </summary>
		private bool _firstTimeNeedToFocus = true;
		/// <summary>
		/// Decides which builder a rebuild calls and whether arrival produces a final click
		/// sequence; None means no active navigation.
		/// </summary>
		private NavigationType _navigationType;

		public UINavigationSystem()
		{
			_galaxyEntitySearch = new GalaxyEntitySearch(this);
		}

		/// <summary>
		/// Runs on back key consumption. Because &amp;&amp; binds tighter than ||, it rebuilds when
		/// there is no sequence or the current screen is not the path's first screen; otherwise it
		/// repaints the existing sequence.
		/// </summary>
		public void GoToNextStepInSequence()
		{
			if (_sequence == null || _path != null && _path.Count > 0 &&
				QUATELORSystem.Instance.CurrentScreen.ScreenType != _path[0].ScreenType)
			{
				// With no path, or a screen that appears nowhere on the path, there is nothing to
				// rebuild, so guidance ends.
				if (_path == null || !_path.Any(s => s.ScreenType == QUATELORSystem.Instance.CurrentScreen.ScreenType))
				{
					uLogger.Log("User went off navigation path. Navigation terminated.");
					Uninit();
					return;
				}
				else if (_navigationType == NavigationType.Event)
				{
					CreateEventRuleNavigation(_eventRuleFunctionString);
				}
				else
				{
					CreateQuestNavigation();
				}
			}
			else
			{
				PaintButton(_sequence);
			}
		}

		/// <summary>
		/// Runs when the routes are ready. A screen that appears on the path triggers a full
		/// rebuild from that screen; any other screen ends navigation.
		/// </summary>
		public void CheckIfOffRoute()
		{
			if (_path == null)
			{
				return;
			}

			QUATELORScreen currentScreen = QUATELORSystem.Instance.CurrentScreen;
			ScreenType currentScreenType = currentScreen.ScreenType;

			IEnumerable<ScreenTarget> matchingTargets = _path.Where(s => s.ScreenType == currentScreenType);
			foreach (ScreenTarget screenTarget in matchingTargets)
			{
				// A building screen only counts as on the path when it shows the named building,
				// so another building's screen of the same type falls through to the next match or
				// to termination.
				if (currentScreenType == ScreenType.Building)
				{
					NBuildingScreen buildingScreen = currentScreen as NBuildingScreen;
					if (buildingScreen != null && buildingScreen.BuildingName == screenTarget.ScreenAdditionalInfo)
					{
						if (_navigationType == NavigationType.Quest)
						{
							CreateQuestNavigation();
						}
						else if (_navigationType == NavigationType.Event)
						{
							CreateEventRuleNavigation(_eventRuleFunctionString);
						}

						return;
					}

					continue;
				}

				if (_navigationType == NavigationType.Quest)
				{
					CreateQuestNavigation();
				}
				else if (_navigationType == NavigationType.Event)
				{
					CreateEventRuleNavigation(_eventRuleFunctionString);
				}

				return;
			}

			// Planet quests also hold a highlighted galaxy entity, which Uninit does not clear, so
			// it is stopped here before terminating.
			if (_userQuest != null)
			{
				if (_userQuest.Type == QuestActionType.COLONIZATION ||
					_userQuest.Type == QuestActionType.FIND_GO_OR_SCAN_GATE_PLANET ||
					_userQuest.Type == QuestActionType.EXPLORATION ||
					_userQuest.Type == QuestActionType.FIND_COLONIZE_PLANET ||
					_userQuest.Type == QuestActionType.FIND_SCAN_PLANET)
				{
					_galaxyEntitySearch.StopHighlightingEntity();
				}
			}

			uLogger.Log("User went off navigation path. Navigation terminated.", uLogLevel.WARNING);
			Uninit();
		}

		/// <summary>
		/// Ends navigation when the selected planet differs from the highlighted galaxy entity.
		/// Nothing happens while no entity is highlighted.
		/// </summary>
		public void CheckPlanetRoute(PlanetId planetId)
		{
			bool offRoute = _galaxyEntitySearch.HighlightedEntity != null &&
				_galaxyEntitySearch.HighlightedEntity.Id != planetId;

			if (offRoute)
			{
				Uninit();
			}
		}

		/// <summary>
		/// Entry point for a fresh quest guide: it re-arms the one-time camera focus and then
		/// builds the route.
		/// </summary>
		public void StartQuestNavigation(UserQuest quest = null)
		{
			_firstTimeNeedToFocus = true;
			CreateQuestNavigation(quest);
		}

		/// <summary>
		/// Also used to rebuild on every screen change. Passing null reuses the stored quest, and
		/// with no stored quest only a warning is logged.
		/// </summary>
		public void CreateQuestNavigation(UserQuest quest = null)
		{
			_navigationType = NavigationType.Quest;
			Clear();

			_userQuest = quest ?? _userQuest;
			if (_userQuest == null)
			{
				uLogger.Log("No SoftTutorial quests found", uLogLevel.WARNING);
				return;
			}

			// Each handler is removed before it is added so repeated rebuilds leave exactly one
			// subscription. The same pairing is applied to OnRoutesReady below.
			_userQuest.OnFinish -= Uninit;
			_userQuest.OnFinish += Uninit;

			QUATELORSystem.Instance.OnRoutesReady.Del(CheckIfOffRoute);
			QUATELORSystem.Instance.OnRoutesReady.Subscribe(CheckIfOffRoute);

			MainApplication.Instance.BackKey.BackKeyConsumption -= GoToNextStepInSequence;
			MainApplication.Instance.BackKey.BackKeyConsumption += GoToNextStepInSequence;

			// An end of null, for a quest type with no known destination, leaves the handlers
			// subscribed but paints nothing.
			ScreenTarget start = GetStartScreenTarget(_userQuest);
			ScreenTarget end = FindQuestFinalScreenTarget(_userQuest);

			if (start == null || end == null)
			{
				return;
			}

			HighlightPath(start, end);
		}

		public void CreateEventRuleNavigation(string functionString)
		{
			_eventRuleFunctionString = functionString;
			_navigationType = NavigationType.Event;

			Clear();

			// An event route replaces quest guidance, so the quest's finish no longer ends this
			// navigation, although _userQuest itself stays set.
			if (_userQuest != null)
			{
				_userQuest.OnFinish -= Uninit;
			}

			QUATELORSystem.Instance.OnRoutesReady.Del(CheckIfOffRoute);
			QUATELORSystem.Instance.OnRoutesReady.Subscribe(CheckIfOffRoute);

			MainApplication.Instance.BackKey.BackKeyConsumption -= GoToNextStepInSequence;
			MainApplication.Instance.BackKey.BackKeyConsumption += GoToNextStepInSequence;

			// An event route starts from the current screen, a building screen with its building
			// and without target details.
			ScreenTarget start = GetStartScreenTarget(null);
			// A malformed function string yields null and no highlight, but the handlers above
			// stay subscribed.
			ScreenTarget end = FindFinalScreenTarget(functionString);

			if (end == null)
			{
				return;
			}

			HighlightPath(start, end);
		}

		/// <summary>
		/// Points to a building screen named after the enum value. It sets no navigation type and
		/// subscribes no handlers, so no rebuild follows a screen change.
		/// </summary>
		public void NavigationToBuilding(BuildingVisualType buildingId)
		{
			ScreenTarget start = GetStartScreenTarget(null);
			ScreenTarget end = new ScreenTarget(ScreenType.Building, buildingId.ToString(), null);

			if (start == null || end == null)
			{
				return;
			}

			HighlightPath(start, end);
		}

		/// <summary>
		/// Handler for a finished quest. Navigation ends when there is no stored quest, the stored
		/// quest is complete, or it is the quest that finished; a different quest's finish only
		/// resets the type.
		/// </summary>
		public void Uninit(UserQuest userQuest)
		{
			if (_navigationType == NavigationType.Quest)
			{
				_navigationType = NavigationType.None;
			}

			if (_userQuest == null || _userQuest.IsComplete || _userQuest == userQuest)
			{
				Uninit();
			}
		}

		/// <summary>
		/// Full teardown: it drops the path and sequence, the Info pause handlers added by
		/// CreateFinalScreenQuestClickSequence, every subscription, and the highlight.
		/// </summary>
		public void Uninit()
		{
			Clear();

			if (_userQuest != null)
			{
				if (_userQuest.Type == QuestActionType.BUILDING)
				{
					// FindScreen is used rather than CurrentScreen because the player may already
					// have left the screen where the handlers were attached.
					NBuildingScreen buildingScreen = QUATELORSystem.Instance.FindScreen(ScreenType.Building) as NBuildingScreen;
					if (buildingScreen != null)
					{
						buildingScreen.OnInfoPressed -= PauseHighlight;
						buildingScreen.OnReturnFromInfo -= ResumeHighlight;
					}
				}

				if (_userQuest.Type == QuestActionType.RESEARCH)
				{
					NTechnologyScreen technologyScreen = QUATELORSystem.Instance.FindScreen(ScreenType.Technology) as NTechnologyScreen;
					if (technologyScreen != null)
					{
						technologyScreen.OnInfoPressed -= PauseHighlight;
						technologyScreen.OnReturnFromInfo -= ResumeHighlight;
					}
				}

				_userQuest.OnFinish -= Uninit;
				_userQuest = null;
			}

			QUATELORSystem.Instance.OnRoutesReady.Del(CheckIfOffRoute);
			MainApplication.Instance.BackKey.BackKeyConsumption -= GoToNextStepInSequence;

			if (HighlightedElement != null)
			{
				UINavigationSystemHelper.RemoveHighlight(HighlightedElement);
				HighlightedElement = null;
			}

			if (_path != null)
			{
				_path.Clear();
			}

			_navigationType = NavigationType.None;
		}

		/// <summary>
		/// Public way to force a highlight on any target, replacing the current one. updateResize
		/// is passed through to HighlightedElement.
		/// </summary>
		public void HighlightElement(ElementTarget target, bool updateResize = false)
		{
			UINavigationSystemHelper.RemoveHighlight(HighlightedElement);
			HighlightedElement = new HighlightedElement(target, this, updateResize);
		}

		/// <summary>
		/// HighlightPath detects arrival with from.Equals(to), so the start carries the same detail
		/// that FindQuestFinalScreenTarget puts into the end: the building name on a building
		/// screen, the quest's target id on fleet construction, and the technology id on a
		/// technology screen.
		/// </summary>
		private ScreenTarget GetStartScreenTarget(UserQuest quest)
		{
			ScreenTarget start;

			QUATELORScreen screen = QUATELORSystem.Instance.CurrentScreen;
			switch (screen.ScreenType)
			{
				case ScreenType.Building:
					NBuildingScreen buildingScreen = screen as NBuildingScreen;
					start = new ScreenTarget(QUATELORSystem.Instance.CurrentScreen.ScreenType,
					buildingScreen != null ? buildingScreen.BuildingName : string.Empty, null);
					break;

				case ScreenType.FleetConstruction:
					StartProductionUserQuest startProductionQuest = quest as StartProductionUserQuest;
					ProduceUserQuest produceQuest = quest as ProduceUserQuest;
					start = new ScreenTarget(QUATELORSystem.Instance.CurrentScreen.ScreenType, null,
					produceQuest != null ? produceQuest.TargetId : startProductionQuest != null ? startProductionQuest.TargetId : null);
					break;

				case ScreenType.Technology:
					TechnologyUserQuest technologyQuest = quest as TechnologyUserQuest;
					start = new ScreenTarget(QUATELORSystem.Instance.CurrentScreen.ScreenType, technologyQuest != null ? technologyQuest.TargetId : null, null);
					break;

				default:
					start = new ScreenTarget(QUATELORSystem.Instance.CurrentScreen.ScreenType, null, null);
					break;
			}

			return start;
		}

		/// <summary>
		/// Maps a quest type to its destination screen. Each cast assumes the quest object's class
		/// matches its Type; unknown types return null.
		/// </summary>
		private ScreenTarget FindQuestFinalScreenTarget(UserQuest quest)
		{
			ScreenTarget structureTarget = null;

			switch (quest.Type)
			{
				case QuestActionType.BUILDING:
					structureTarget = new ScreenTarget(ScreenType.Building, ((BuildingUserQuest)quest).TargetId, null);
					break;

				case QuestActionType.SET_FOR_PRODUCTION:
					structureTarget = new ScreenTarget(ScreenType.FleetConstruction, null, ((StartProductionUserQuest)quest).TargetId);
					break;

				case QuestActionType.PRODUCE:
					structureTarget = new ScreenTarget(ScreenType.FleetConstruction, null, ((ProduceUserQuest)quest).TargetId);
					break;

				case QuestActionType.RESEARCH:
					structureTarget = new ScreenTarget(ScreenType.Technology, ((TechnologyUserQuest)quest).TargetId, null);
					break;

				case QuestActionType.PLAN_TREASURE_HUNT:
				case QuestActionType.REJECT_UPGRADES:
				case QuestActionType.CANCEL_PRODUCTION_LINE:
					structureTarget = new ScreenTarget(ScreenType.HyperBunker, null, null);
					break;

				case QuestActionType.FIND_COLONIZE_PLANET:
				case QuestActionType.FIND_SCAN_PLANET:
				case QuestActionType.FIND_GO_OR_SCAN_GATE_PLANET:
				case QuestActionType.COLONIZATION:
				case QuestActionType.EXPLORATION:
					structureTarget = new ScreenTarget(ScreenType.GlobalMap, null, null);
					break;

				default:
					uLogger.Log("No destination found for " + quest.Type, uLogLevel.WARNING);
					break;
			}

			return structureTarget;
		}

		/// <summary>
		/// Reads a function string split on underscores. Part 1 is the screen type name, part 2
		/// becomes the third ScreenTarget argument and part 3 the second. For example,
		/// "x_Technology_a_b" gives Technology with "b" as the second argument and "a" as the
		/// third.
		/// </summary>
		private ScreenTarget FindFinalScreenTarget(string functionString)
		{
			string[] split = functionString.Split(new[] { '_' });

			ScreenType screen;
			try
			{
				// A string with fewer than two parts throws IndexOutOfRangeException here, and an
				// unknown name makes Enum.Parse throw. Both reach the catch below.
				screen = (ScreenType)Enum.Parse(typeof(ScreenType), split[1]);
			}
			catch (Exception)
			{
				GameError.Silent(GameErrorType.ParamsNull, "Error! Check EventParams Rules: function is wrong! " + functionString);
				return null;
			}

			ScreenTarget structureTarget = new ScreenTarget(screen, split.Length < 4 ? null : split[3], split.Length < 3 ? null : split[2]);

			return structureTarget;
		}

		/// <summary>
		/// Builds the sequence for the current screen only. When the start already equals the end,
		/// the path is just the end and the final-screen actions follow; otherwise only the hop
		/// from _path[0] to _path[1] is turned into clicks, and the next hop is built when
		/// CheckIfOffRoute rebuilds on the new screen.
		/// </summary>
		private void HighlightPath(ScreenTarget from, ScreenTarget to)
		{
			if (from.Equals(to))
			{
				_path = new List<ScreenTarget>() { to };
				CreateFinalScreenClickSequence();
			}
			else
			{
				// Carried to the first hop so fleet-construction routes can choose the correct
				// production building on the base.
				string targetId = to.TargetId;
				_path = _navigationMap.GetPathFromToScreen(from, to);

				if (_path == null)
				{
					uLogger.Log("No path found from " + from.ToText() + " to " + to.ToText(), uLogLevel.WARNING);
					return;
				}

				if (_path.Count < 2)
				{
					uLogger.Log("Path length is " + _path.Count, uLogLevel.WARNING);
				}
				else
				{
					CreateChangeScreenClickSequence(_path[0], _path[1], targetId);
				}
			}

			// If CreateFinalScreenClickSequence ended navigation, _sequence is null and this
			// returns without painting.
			PaintButton(_sequence);
		}

		/// <summary>
		/// Highlights the last element that can be acted on now. For the fleet final sequence
		/// [category switch, ship switch, Activate, Train], an active Train button for the matching
		/// ship is chosen first; otherwise the scan falls back through Activate and the switches.
		/// </summary>
		private void PaintButton(StepSequence sequence)
		{
			if (sequence == null || sequence.ElementTargets == null)
			{
				return;
			}

			QUATELORScreen currentScreen = QUATELORSystem.Instance.CurrentScreen;

			List<ElementTarget> targets = sequence.ElementTargets;
			for (int i = targets.Count - 1; i >= 0; i--)
			{
				ElementTarget elementTarget = targets[i];
				ButtonTarget buttonTarget = elementTarget as ButtonTarget;

				if (buttonTarget != null && buttonTarget.Button != null)
				{
					// Inactive buttons are skipped, except one named "BigButton", which is kept
					// even when inactive.
					if (!buttonTarget.Button.gameObject.activeInHierarchy && buttonTarget.Button.gameObject.name != "BigButton")
					{
						continue;
					}

					// A SpecialInfo ties a button to a context: on the base, the selected building
					// must have that name; on fleet construction, the shown ship id must match.
					// Other screens do not check it.
					if (!string.IsNullOrEmpty(elementTarget.SpecialInfo))
					{
						BaseScreen baseScreen = currentScreen as BaseScreen;
						if (baseScreen != null)
						{
							BuildingVisual buildingVisual = baseScreen.BuildingMenu.CurrentBuildingVisual;
							if (buildingVisual == null || buildingVisual.BuildingName != elementTarget.SpecialInfo)
							{
								continue;
							}
						}
						else
						{
							IFleetConstructionScreen fleetConstructionScreen = currentScreen as IFleetConstructionScreen;
							if (fleetConstructionScreen != null)
							{
								if (fleetConstructionScreen.ShipId != elementTarget.SpecialInfo)
								{
									continue;
								}
							}
						}
					}

					// The highlight is only recreated when the target actually changes, so
					// repainting on back key or rebuild leaves an existing highlight in place.
					if (HighlightedElement == null || HighlightedElement.ElementTarget is BuildingTarget ||
					(HighlightedElement.ElementTarget is ButtonTarget && buttonTarget.Button != ((ButtonTarget)HighlightedElement.ElementTarget).Button))
					{
						UINavigationSystemHelper.RemoveHighlight(HighlightedElement);
						HighlightedElement = new HighlightedElement(elementTarget, this);
					}

					break;
				}

				BuildingTarget buildingTarget = elementTarget as BuildingTarget;
				if (buildingTarget != null && buildingTarget.Building != null)
				{
					if (HighlightedElement == null || HighlightedElement.ElementTarget is ButtonTarget ||
						(HighlightedElement.ElementTarget is BuildingTarget && buildingTarget.Building != ((BuildingTarget)HighlightedElement.ElementTarget).Building))
					{
						UINavigationSystemHelper.RemoveHighlight(HighlightedElement);
						HighlightedElement = new HighlightedElement(elementTarget, this);
					}

					BaseScreen baseScreen = currentScreen as BaseScreen;
					// On the base with nothing selected, the camera is moved to the building once,
					// using the building name from SpecialInfo.
					if (baseScreen != null && baseScreen.BuildingMenu.CurrentBuildingVisual == null && _firstTimeNeedToFocus)
					{
						LocalMapModeHelper.FocusOn(elementTarget.SpecialInfo);
						_firstTimeNeedToFocus = false;
					}

					break;
				}

				// Reached for an element whose button or building is null. The scan then tries the
				// earlier element.
				uLogger.Log("Navigation sequence not filled!", uLogLevel.WARNING);
			}
		}

		/// <summary>
		/// Chooses the clicks that move from the path's first screen to its second. Pairs not
		/// listed only log a warning and leave _sequence null, so nothing is painted.
		/// </summary>
		private void CreateChangeScreenClickSequence(ScreenTarget currentScreen, ScreenTarget nextScreen, string targetId)
		{
			switch (currentScreen.ScreenType)
			{
				case ScreenType.Base:
					{
						// Assumes the current screen is the base screen whenever the path starts
						// at Base; any other screen type would make this cast throw.
						BaseScreen baseScreen = (BaseScreen)QUATELORSystem.Instance.CurrentScreen;
						switch (nextScreen.ScreenType)
						{
							case ScreenType.Building:
								CreateBaseSequence(nextScreen.ScreenAdditionalInfo, baseScreen.BuildingMenu.ButtonBuildUpgrade);
								break;

							case ScreenType.Technologies:
								CreateBaseSequence(BuildingVisualType.ScienceBlock, baseScreen.BuildingMenu.ButtonFunctionOne);
								break;

							case ScreenType.FleetConstruction:
								if (!string.IsNullOrEmpty(targetId))
								{
									// Production buildings with dreadnought specialization are
									// reached through the drone producer; an unknown id or an
									// empty target falls back to the spaceport.
									UnitProductionBuilding building = GameClient.Instance.User.Planets.Planet.UnitProductionBuildings.GetUnitProductionBuilding(targetId);
									if (building != null)
									{
										CreateBaseSequence(building.SpecializationType == SA.Shared.Logic.Parameters.GameParameters.BuildingParams.SpecializationType.DreadnoughtProduction
											? BuildingVisualType.DroneProducer : BuildingVisualType.Spaceport, baseScreen.BuildingMenu.ButtonFunctionOne);
									}
									else
									{
										CreateBaseSequence(BuildingVisualType.Spaceport, baseScreen.BuildingMenu.ButtonFunctionOne);
									}
								}
								else
								{
									CreateBaseSequence(BuildingVisualType.Spaceport, baseScreen.BuildingMenu.ButtonFunctionOne);
								}
								break;

							case ScreenType.HyperBunker:
								CreateBaseSequence(BuildingVisualType.Bunker, baseScreen.BuildingMenu.ButtonFunctionOne);
								break;

							case ScreenType.Twc:
								CreateBaseSequence(BuildingVisualType.TWC, baseScreen.BuildingMenu.ButtonFunctionOne);
								break;

							case ScreenType.StarGate:
								CreateBaseSequence(BuildingVisualType.StarGate, baseScreen.BuildingMenu.ButtonFunctionOne);
								break;

							case ScreenType.Mcc:
								CreateBaseSequence(BuildingVisualType.MissionControlCenter, baseScreen.BuildingMenu.ButtonFunctionOne);
								break;

							case ScreenType.GlobalMap:
								UIButton globalMapButton = QUATELORSystem.Instance.GetRoute(nextScreen.ScreenType);
								_sequence = new StepSequence(new ButtonTarget(globalMapButton, nextScreen.ScreenAdditionalInfo));
								break;

							default:
								uLogger.Log("No sequence found for " + currentScreen.ToText() + " to " + nextScreen.ToText(), uLogLevel.WARNING);
								break;
						}

						break;
					}

				case ScreenType.Technologies:
					{
						switch (nextScreen.ScreenType)
						{
							case ScreenType.Technology:
								ScreenWithExtraInfo screenWithExtraInfo = new ScreenWithExtraInfo(nextScreen.ScreenType, nextScreen.ScreenAdditionalInfo);
								// The route button is looked up together with the technology id,
								// so it leads to that specific technology.
								ButtonTarget buttonTarget = new ButtonTarget(QUATELORSystem.Instance.GetRoute(screenWithExtraInfo), nextScreen.ScreenAdditionalInfo);
								_sequence = new StepSequence(buttonTarget);
								break;

							default:
								uLogger.Log("No sequence found for " + currentScreen.ToText() + " to " + nextScreen.ToText(), uLogLevel.WARNING);
								break;
						}

						break;
					}

				case ScreenType.Quests:
					{
						switch (nextScreen.ScreenType)
						{
							case ScreenType.Base:
								_sequence = new StepSequence(new ButtonTarget(QUATELORSystem.BackRouteBtn, nextScreen.ScreenAdditionalInfo));
								break;

							default:
								uLogger.Log("No sequence found for " + currentScreen.ToText() + " to " + nextScreen.ToText(), uLogLevel.WARNING);
								break;
						}

						break;
					}

				case ScreenType.Quest:
					{
						switch (nextScreen.ScreenType)
						{
							case ScreenType.Quests:
								_sequence = new StepSequence(new ButtonTarget(QUATELORSystem.BackRouteBtn, nextScreen.ScreenAdditionalInfo));
								break;

							default:
								uLogger.Log("No sequence found for " + currentScreen.ToText() + " to " + nextScreen.ToText(), uLogLevel.WARNING);
								break;
						}

						break;
					}

				case ScreenType.Building:
					{
						switch (nextScreen.ScreenType)
						{
							case ScreenType.Base:
								_sequence = new StepSequence(new ButtonTarget(QUATELORSystem.BackRouteBtn, nextScreen.ScreenAdditionalInfo));
								break;

							default:
								uLogger.Log("No sequence found for " + currentScreen.ToText() + " to " + nextScreen.ToText(), uLogLevel.WARNING);
								break;
						}

						break;
					}

				case ScreenType.Events:
					{
						switch (nextScreen.ScreenType)
						{
							case ScreenType.Base:
								_sequence = new StepSequence(new ButtonTarget(QUATELORSystem.Instance.HeaderWidget.HomeButton, nextScreen.ScreenAdditionalInfo));
								break;

							default:
								uLogger.Log("No sequence found for " + currentScreen.ToText() + " to " + nextScreen.ToText(), uLogLevel.WARNING);
								break;
						}

						break;
					}

				case ScreenType.EventRules:
					{
						switch (nextScreen.ScreenType)
						{
							case ScreenType.Events:
								_sequence = new StepSequence(new ButtonTarget(QUATELORSystem.BackRouteBtn, nextScreen.ScreenAdditionalInfo));
								break;

							default:
								uLogger.Log("No sequence found for " + currentScreen.ToText() + " to " + nextScreen.ToText(), uLogLevel.WARNING);
								break;
						}

						break;
					}

				default:
					{
						UnityEngine.Debug.LogError("Please post it to skype. Default change screen sequence reached! From " + currentScreen.ToText() + " to " + nextScreen.ToText());
						// The generic route lookup is tried as a fallback; a null button leaves no
						// sequence.
						UIButton button = QUATELORSystem.Instance.GetRoute(nextScreen.ScreenType, true);

						if (button != null)
						{
							_sequence = new StepSequence(new ButtonTarget(button, nextScreen.ScreenAdditionalInfo));
						}
						else
						{
							uLogger.Log("No button found to go from " + currentScreen.ToText() + " to " + nextScreen.ToText(), uLogLevel.WARNING);
						}

						break;
					}
			}
		}

		/// <summary>
		/// Base steps are always two: first the building on the map, then a button of its building
		/// menu.
		/// </summary>
		private void CreateBaseSequence(BuildingVisualType building, UIButton button)
		{
			CreateBaseSequence(building.ToString(), button);
		}

		private void CreateBaseSequence(string buildingName, UIButton button)
		{
			GameSceneManager gameSceneManager = MainApplication.Instance.GetScene<GameSceneManager>();
			LocalMapGameMode localMapGameMode = gameSceneManager.GetMode<LocalMapGameMode>(GameModeType.Base);
			BuildingVisual buildingVisual = localMapGameMode.GetBuildingVisual(buildingName);

			_sequence = new StepSequence(new BuildingTarget(buildingVisual, buildingName));
			// The button's SpecialInfo is the building name, so PaintButton only highlights it
			// once that building is selected and otherwise highlights the building.
			_sequence.ElementTargets.Add(new ButtonTarget(button, buildingName));
		}

		/// <summary>
		/// Only quest navigation has final-screen actions. Event rules, building navigation and
		/// quest types without a final sequence end as soon as the destination is reached.
		/// </summary>
		private void CreateFinalScreenClickSequence()
		{
			if (_navigationType == NavigationType.Quest && CreateFinalScreenQuestClickSequence())
			{
				return;
			}

			Uninit();
		}

		/// <summary>
		/// Returns true to keep navigation running on the destination screen and false to let the
		/// caller end it.
		/// </summary>
		private bool CreateFinalScreenQuestClickSequence()
		{
			switch (_userQuest.Type)
			{
				case QuestActionType.BUILDING:
					{
						_sequence = new StepSequence(new ButtonTarget(QUATELORSystem.Instance.GetRoute(ButtonFunctionTypes.Build), null));
						NBuildingScreen buildingScreen = QUATELORSystem.Instance.CurrentScreen as NBuildingScreen;
						if (buildingScreen != null)
						{
							// Opening Info pauses the highlight and returning resumes it. Uninit
							// removes these handlers for building and research quests.
							buildingScreen.OnInfoPressed -= PauseHighlight;
							buildingScreen.OnInfoPressed += PauseHighlight;
							buildingScreen.OnReturnFromInfo -= ResumeHighlight;
							buildingScreen.OnReturnFromInfo += ResumeHighlight;
						}
						return true;
					}

				case QuestActionType.RESEARCH:
					{
						_sequence = new StepSequence(new ButtonTarget(QUATELORSystem.Instance.GetRoute(ButtonFunctionTypes.Research), null));
						NTechnologyScreen technologyScreen = QUATELORSystem.Instance.CurrentScreen as NTechnologyScreen;
						if (technologyScreen != null)
						{
							technologyScreen.OnInfoPressed -= PauseHighlight;
							technologyScreen.OnInfoPressed += PauseHighlight;
							technologyScreen.OnReturnFromInfo -= ResumeHighlight;
							technologyScreen.OnReturnFromInfo += ResumeHighlight;
						}

						return true;
					}

				case QuestActionType.PRODUCE:
				case QuestActionType.SET_FOR_PRODUCTION:
					IdQntActionParams questParams = _userQuest.QuestConfig.ActionParams as IdQntActionParams;

					if (questParams == null)
					{
						// Returning true here keeps navigation active even though no sequence is
						// built.
						uLogger.Log("Not correct quest for ending " + _userQuest.Type, uLogLevel.WARNING);
						return true;
					}

					_sequence = new StepSequence();
					// The cast assumes arrival on fleet construction, which holds because the
					// destination of these quest types is that screen.
					IFleetConstructionScreen screen = (IFleetConstructionScreen)QUATELORSystem.Instance.CurrentScreen;

					_sequence.ElementTargets.Add(new ButtonTarget(screen.GetShipCategorySwitchButton(questParams.TargetId), null));
					_sequence.ElementTargets.Add(new ButtonTarget(screen.GetShipSwitchButton(questParams.TargetId), null));
					_sequence.ElementTargets.Add(new ButtonTarget(QUATELORSystem.Instance.GetRoute(ButtonFunctionTypes.Activate), questParams.TargetId));
					_sequence.ElementTargets.Add(new ButtonTarget(QUATELORSystem.Instance.GetRoute(ButtonFunctionTypes.Train), questParams.TargetId));

					return true;

				case QuestActionType.PLAN_TREASURE_HUNT:
				case QuestActionType.CANCEL_PRODUCTION_LINE:
					_sequence = new StepSequence(new ButtonTarget(QUATELORSystem.Instance.GetRoute(ButtonFunctionTypes.HideAllUnits), null));
					return true;

				case QuestActionType.REJECT_UPGRADES:
					_sequence = new StepSequence(new ButtonTarget(QUATELORSystem.Instance.GetRoute(ButtonFunctionTypes.ReturnAllUnits), null));
					return true;

				case QuestActionType.FIND_COLONIZE_PLANET:
				case QuestActionType.FIND_SCAN_PLANET:
				case QuestActionType.FIND_GO_OR_SCAN_GATE_PLANET:
				case QuestActionType.COLONIZATION:
				case QuestActionType.EXPLORATION:
					{
						// Checks the quest's class in a fixed order, and the first match starts a
						// galaxy search for the closest target. A quest of none of these classes
						// still returns true, with nothing highlighted.
						AttackUserQuest attackQuest = _userQuest as AttackUserQuest;
						if (attackQuest != null)
						{
							_galaxyEntitySearch.SearchAndHighlightClosestByTarget(attackQuest.Targeting);
							return true;
						}

						KillUnitUserQuest killUnitQuest = _userQuest as KillUnitUserQuest;
						if (killUnitQuest != null)
						{
							_galaxyEntitySearch.SearchAndHighlightClosestByTarget(killUnitQuest.Targeting);
							return true;
						}

						KillUserQuest killQuest = _userQuest as KillUserQuest;
						if (killQuest != null)
						{
							_galaxyEntitySearch.SearchAndHighlightClosestByTarget(killQuest.Targeting);
							return true;
						}

						RobUserQuest robQuest = _userQuest as RobUserQuest;
						if (robQuest != null)
						{
							_galaxyEntitySearch.SearchAndHighlightClosestByTarget(robQuest.Targeting);
							return true;
						}

						SpyUserQuest spyQuest = _userQuest as SpyUserQuest;
						if (spyQuest != null)
						{
							_galaxyEntitySearch.SearchAndHighlightClosestByTarget(spyQuest.Targeting);
							return true;
						}

						return true;
					}

				default:
					uLogger.Log("No final sequence found for " + _userQuest.Type, uLogLevel.WARNING);
					return false;
			}
		}

		/// <summary>
		/// Resets only the route data; highlight and subscriptions stay, which lets rebuilds
		/// replace the route without flicker.
		/// </summary>
		private void Clear()
		{
			_path = null;
			_sequence = null;
		}

		/// <summary>
		/// Assumes a highlight exists when the Info event fires.
		/// </summary>
		private void PauseHighlight()
		{
			HighlightedElement.Pause();
		}

		private void ResumeHighlight()
		{
			HighlightedElement.Resume();
		}

		private enum NavigationType
		{
			None,
			Quest,
			Event
		}
	}
}
