/*
 * Wires the local-map building buttons to the screens they open, works out instant speed-up costs,
 * and builds the per-slot timeline rows shown for a building's running processes. The three
 * ConfigureBuildingFunctionBtns overloads reduce a building or construction to a "has building"
 * flag, then bind click delegates by specialization and set which buttons are visible.
 * ButtonFunctionOnePressed and ButtonFunctionTwoPressed repeat that same mapping for direct calls.
 * GetTimelinesForBuilding can first enqueue apply-completion commands and then reads the planet's
 * slots into SpecializationTimelineInfo rows with consecutive slot indices. All shown members are
 * static and read game state through the GameClient.Instance and GameParams.Instance singletons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.Extensions;
using Client.Helpers;
using Core.Resources.Atlases;
using QUATELOR;
using QUATELOR.Common;
using QUATELOR.Screens;
using QUATELOR.Widgets.Buttons;
using SA.Shared.Client;
using SA.Shared.Client.Commands;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Buffs;
using SA.Shared.Logic.Modules.UserLogic.Technologies;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Modules.UserLogic.TWC;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Parameters.GameParameters;
using static SA.Shared.Logic.Parameters.GameParameters.BuildingParams;
using static SA.Shared.Logic.Parameters.GameParameters.UnitParams;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Storable.UserLogic;
using Resources = SA.Shared.Logic.Storable.UserLogic.Resources;
using UI.Helpers;
using UI.NScreens.NBoostCategoriesScreen;
using UI.NScreens.NMccScreen;
using UI.NScreens.NWarpComplexScreen.Views;
using UnityEngine;

namespace UI.NScreens.NLocalMapScreen
{
	public class BuildingUIHelper : MonoBehaviour
	{
		#region Button functionality

		/// <summary>
		/// Clearing onClick first means that configuring a button again replaces its handler
		/// instead of adding a second one. The locale id gets a "HudMenu_" prefix, so "Research"
		/// becomes "HudMenu_Research". Pass setLocale false to keep the button's current text.
		/// </summary>
		public static void ConfigureButton(NLocalizedButton button, EventDelegate eventDelegate, string stringId, bool setLocale = true)
		{
			button.onClick.Clear();
			button.onClick.Add(eventDelegate);
			if (setLocale)
			{
				button.SetStringId("HudMenu_" + stringId);
			}
		}

		public static bool ConfigureBuildingFunctionBtns(Building building, BuildingParams.SpecializationType specialization, NLocalizedButton buttonFunctionOne,
			NLocalizedButton buttonFunctionTwo, NLocalizedButton buttonFunctionSingle, GameObject buttonsObject = null,
			Action<NLocalizedButton, bool> customHideFunction = null, bool setLocale = true)
		{
			// For a null building, or a building with level 0, the lifted comparison gives false,
			// so both count as having no building.
			bool hasBuilding = building?.Level > 0;
			return ConfigureBuildingFunctionBtns(hasBuilding, specialization, buttonFunctionOne, buttonFunctionTwo, buttonFunctionSingle, buttonsObject,
				customHideFunction, setLocale);
		}

		public static bool ConfigureBuildingFunctionBtns(Construction construction, BuildingParams.SpecializationType specialization, NLocalizedButton buttonFunctionOne,
			NLocalizedButton buttonFunctionTwo, NLocalizedButton buttonFunctionSingle, GameObject buttonsObject = null,
			Action<NLocalizedButton, bool> customHideFunction = null, bool setLocale = true)
		{
			// Uses the same null-and-level rule as the Building overload, applied to a
			// construction entry.
			bool hasBuilding = construction?.Level > 0;
			return ConfigureBuildingFunctionBtns(hasBuilding, specialization, buttonFunctionOne, buttonFunctionTwo, buttonFunctionSingle, buttonsObject,
				customHideFunction, setLocale);
		}

		/// <summary>
		/// Must stay in step with the delegates that the bool overload binds to the single or first
		/// button. Specializations with no case here do nothing.
		/// </summary>
		public static void ButtonFunctionOnePressed(BuildingParams.SpecializationType specialization)
		{
			switch (specialization)
			{
				case BuildingParams.SpecializationType.TechDeveloper:
				{
					OnResearch();
					break;
				}
				case BuildingParams.SpecializationType.ShipyardPCITI:
				case BuildingParams.SpecializationType.ShipyardBCIIP:
				case BuildingParams.SpecializationType.UnitManufacturer:
				case BuildingParams.SpecializationType.CyberPlant:
				{
					OnManufacture(specialization);
					break;
				}
				case BuildingParams.SpecializationType.TWC:
				{
					OnTwc();
					break;
				}
				case BuildingParams.SpecializationType.MCC:
				{
					OnMcc();
					break;
				}
				case BuildingParams.SpecializationType.UnitProductionHBunker:
				case BuildingParams.SpecializationType.Bunker:
				{
					OnBunker();
					break;
				}
				case BuildingParams.SpecializationType.Teleport:
				{
					OnStarGate();
					break;
				}
				case BuildingParams.SpecializationType.Corporation:
				{
					OnCorporation();
					break;
				}
			}
		}

		/// <summary>
		/// Only MCC has a second function, which matches the two-button case in the configuration
		/// switch.
		/// </summary>
		public static void ButtonFunctionTwoPressed(BuildingParams.SpecializationType specialization)
		{
			switch (specialization)
			{
				case BuildingParams.SpecializationType.MCC:
				{
					OnBoosts();
					break;
				}
			}
		}

		/// <summary>
		/// Returns true when at least one button was bound. MCC uses the first and second buttons;
		/// every other handled specialization uses only the single button.
		/// </summary>
		public static bool ConfigureBuildingFunctionBtns(bool activePlanetHasBuilding, BuildingParams.SpecializationType specialization, NLocalizedButton buttonFunctionOne,
			NLocalizedButton buttonFunctionTwo, NLocalizedButton buttonFunctionSingle, GameObject buttonsObject = null,
			Action<NLocalizedButton, bool> customHideFunction = null, bool setLocale = true)
		{
			int buttonCount = 0;
			// With a custom hide function, the buttons are bound even without a building, because
			// the caller decides visibility from the flag passed to it.
			if (activePlanetHasBuilding || customHideFunction != null)
			{
				switch (specialization)
				{
					case BuildingParams.SpecializationType.TechDeveloper:
					{
						ConfigureButton(buttonFunctionSingle, new EventDelegate(OnResearch), "Research", setLocale);
						buttonCount = 1;
						break;
					}
					case BuildingParams.SpecializationType.ShipyardPCITI:
					case BuildingParams.SpecializationType.ShipyardBCIIP:
					case BuildingParams.SpecializationType.UnitManufacturer:
					case BuildingParams.SpecializationType.CyberPlant:
					{
						// The lambda captures the specialization so the shared manufacture handler
						// can find the matching production building.
						EventDelegate.Callback callback = () => OnManufacture(specialization);
						ConfigureButton(buttonFunctionSingle, new EventDelegate(callback), "Manufacture", setLocale);
						buttonCount = 1;
						break;
					}
					case BuildingParams.SpecializationType.TWC:
					{
						ConfigureButton(buttonFunctionSingle, new EventDelegate(OnTwc), "TWC", setLocale);
						buttonCount = 1;
						break;
					}
					case BuildingParams.SpecializationType.MCC:
					{
						ConfigureButton(buttonFunctionOne, new EventDelegate(OnMcc), "MCC", setLocale);
						ConfigureButton(buttonFunctionTwo, new EventDelegate(OnBoosts), "Boosts", setLocale);
						buttonCount = 2;
						break;
					}
					case BuildingParams.SpecializationType.UnitProductionHBunker:
					case BuildingParams.SpecializationType.Bunker:
					{
						ConfigureButton(buttonFunctionSingle, new EventDelegate(OnBunker), "Bunker", setLocale);
						buttonCount = 1;
						break;
					}
					case BuildingParams.SpecializationType.Teleport:
					{
						ConfigureButton(buttonFunctionSingle, new EventDelegate(OnStarGate), "StarGate", setLocale);
						buttonCount = 1;
						break;
					}
					case BuildingParams.SpecializationType.Corporation:
					{
						ConfigureButton(buttonFunctionSingle, new EventDelegate(OnCorporation), "Corporation", setLocale);
						buttonCount = 1;
						break;
					}
				}
			}

			// The custom function is given only the two paired buttons. The single button and
			// buttonsObject are left as they are on this path.
			if (customHideFunction != null)
			{
				customHideFunction(buttonFunctionOne, activePlanetHasBuilding);
				customHideFunction(buttonFunctionTwo, activePlanetHasBuilding);
			}
			else
			{
				if (buttonsObject != null)
					buttonsObject.SetActive(buttonCount > 0);
				// For example, MCC gives a count of 2, which shows buttons one and two and hides
				// the single button. TechDeveloper gives 1 and shows only the single button. An
				// unhandled specialization gives 0 and hides all three buttons and the container.
				bool isTwoButtons = buttonCount == 2;
				buttonFunctionOne.gameObject.SetActive(isTwoButtons);
				buttonFunctionTwo.gameObject.SetActive(isTwoButtons);
				buttonFunctionSingle.gameObject.SetActive(buttonCount == 1);
			}

			return buttonCount > 0;
		}

		private static void OnResearch()
		{
			ShowUIScreen.ShowTechnologiesScreen(string.Empty);
		}

		private static void OnManufacture(BuildingParams.SpecializationType buildingSpec)
		{
			// Looks up the production building for this specialization on the current user planet
			// and passes a list of its unit types to the fleet construction screen.
			UnitProductionBuilding building = GameClient.Instance.PlanetProvider.UserPlanet.UnitProductionBuildings.GetUnitProductionBuilding(buildingSpec);
			ShowUIScreen.ShowFleetConstructionScreen(string.Empty, buildingSpec, building.UnitTypes.ToList());
		}

		private static void OnTwc()
		{
			ShowUIScreen.ShowTwcScreen(WarpComplexScreenView.ViewComposition.WarpBeacons);
		}

		private static void OnBunker()
		{
			ShowUIScreen.ShowHBunkerScreen();
		}

		private static void OnStarGate()
		{
		}

		private static void OnCorporation()
		{
			ShowUIScreen.ShowCorporationMainScreen();
		}

		private static void OnMcc()
		{
			QUATELORSystem.Instance.ShowScreen(ScreenType.Mcc,
				new NMccScreenParameters(GameClient.Instance.PlanetProvider.UserPlanet, true));
		}

		private static void OnBoosts()
		{
			QUATELORSystem.Instance.ShowScreen(ScreenType.BoostCategories,
				new NBoostsCategoriesScreenParameters(StartShowingBoostCategoriesFrom.None));
		}

		#endregion

		/// Helper functions that use Logic entities

		public static uint GetInstantSpeedUpCost(ITimelineProcess timeline, PrerequisitesParams nextParams)
		{
			// With no timeline, or a completed one, the cost is estimated for starting the next
			// level, using the planet's duration for nextParams. Otherwise the remaining seconds
			// of the running process are priced. The two branches use different calculators: the
			// user timelines in the first case, and the speed-up params with their free threshold
			// in the second.
			if (timeline == null || timeline.IsComplete)
			{
				// get time if next params process was about to be started
				float time = GameClient.Instance.PlanetProvider.UserPlanet.CalculateDuration(nextParams);
				return GameClient.Instance.User.Timelines.CalculateSpeedUpCost(time, SpeedUpParams.Sufs.Buildings.ToString());
			}
			else
			{
				// get time of the current timeline process
				return RefreshInstantCostForTime((float)timeline.RemainingTime.TotalSeconds, SpeedUpParams.Sufs.Buildings);
			}
		}

		/// <summary>
		/// Returns 0 when the speed-up params allow this many seconds to be finished for free.
		/// Otherwise it returns their time cost for the category key.
		/// </summary>
		private static uint RefreshInstantCostForTime(float totalSeconds, SpeedUpParams.Sufs suf)
		{
			bool couldBeFree = GameParams.Instance.SpeedUpParams.CanTimeCostFree(suf.ToString(), totalSeconds);
			uint cost = couldBeFree ? 0 : GameParams.Instance.SpeedUpParams.GetTimeCost(suf.ToString(), totalSeconds);
			return cost;
		}

		/// <summary>
		/// Gives the string key for the speed-up category, matching GetEntitySpeedUpType. Any other
		/// entity type gets an empty string, so keep the two mappings in sync.
		/// </summary>
		public static string GetEntityTypeString(EntityParams entityParams)
		{
			if (entityParams is BuildingParams)
				return SpeedUpParams.Sufs.Buildings.ToString();
			if (entityParams is TechnologyParams)
				return SpeedUpParams.Sufs.Tech.ToString();
			if (entityParams is UnitParams)
				return SpeedUpParams.Sufs.Fleet.ToString();
			return string.Empty;
		}

		/// <summary>
		/// Applies the same type checks in the same order as GetEntityTypeString, but returns the
		/// enum, with None as the fallback.
		/// </summary>
		public static SpeedUpParams.Sufs GetEntitySpeedUpType(EntityParams entityParams)
		{
			if (entityParams is BuildingParams)
				return SpeedUpParams.Sufs.Buildings;
			if (entityParams is TechnologyParams)
				return SpeedUpParams.Sufs.Tech;
			if (entityParams is UnitParams)
				return SpeedUpParams.Sufs.Fleet;
			return SpeedUpParams.Sufs.None;
		}

		/// <summary>
		/// Describes one row in a building's timeline list. The long constructor is for a running
		/// process; the short one is for an idle or free slot and leaves the name, icons and entity
		/// null.
		/// </summary>
		public class SpecializationTimelineInfo
		{
			public string ProcessName;
			public IconAndAtlas ProcessIcon;
			/// <summary>
			/// Only unit production rows set this second icon, using the unit's default entity
			/// sprite.
			/// </summary>
			public IconAndAtlas ApplicableProcessIcon;
			public TimelineEntity ActionEntity;
			/// <summary>
			/// Position assigned in the order rows were added to the list, starting at 0.
			/// </summary>
			public int SlotIndex;
			public bool IsBoostSlot;
			public Action Clicked;

			public ProcessType ProcessType;

			public SpecializationTimelineInfo(string processName, IconAndAtlas processIcon, TimelineEntity actionEntity, int slotIndex, Action clicked, bool isBoostSlot, ProcessType processType, IconAndAtlas applicableProcessIcon = null)
			{
				ProcessName = processName;
				ProcessIcon = processIcon;
				ActionEntity = actionEntity;
				SlotIndex = slotIndex;
				Clicked = clicked;
				ApplicableProcessIcon = applicableProcessIcon;
				ProcessType = processType;
				IsBoostSlot = isBoostSlot;
			}

			/// <summary>
			/// ProcessType defaults to Idle, but TWC passes Twc for its idle repair and beacon
			/// rows. A Twc type therefore does not by itself mean a process is running.
			/// </summary>
			public SpecializationTimelineInfo(int slotIndex, Action clicked, bool isBoostSlot, ProcessType processType = ProcessType.Idle)
			{
				ProcessName = null;
				ProcessIcon = null;
				ActionEntity = null;
				SlotIndex = slotIndex;
				Clicked = clicked;
				ApplicableProcessIcon = null;
				IsBoostSlot = isBoostSlot;
				ProcessType = processType;
			}

			/// <summary>
			/// False when ActionEntity is null, which covers every row made with the short
			/// constructor.
			/// </summary>
			public bool IsBoostable => ActionEntity is IBoostableEntity;
		}

		/// <summary>
		/// Returns null when the planet has no building of this specialization at level 1 or above,
		/// or when the specialization has no case below. Otherwise it returns a list, which may be
		/// empty when every slot was skipped. When autoApply is true, apply commands are only
		/// enqueued before the slots are read.
		/// </summary>
		public static List<SpecializationTimelineInfo> GetTimelinesForBuilding(BuildingParams.SpecializationType specialization, string buildingId, User user, UserPlanet userPlanet, bool autoApply)
		{
			int slotIndex = 0;
			// Post-increment on the captured local gives 0, 1, 2 and so on in call order. For
			// example, a construction row gets 0 and two repair rows then get 1 and 2.
			Func<int> getSlotIndex = () => slotIndex++;

			List<SpecializationTimelineInfo> timelines = new List<SpecializationTimelineInfo>();

			string name, spriteName;
			bool isTopSlotOccupied = false;
			Construction construction = userPlanet.BuildingsModule.GetConstruction(buildingId);
			// An upgrade in progress fills the top slot with a construction row that opens the
			// base buildings screen.
			if (IsProcessActive(construction))
			{
				name = TimelineHelper.GetShortTimelineProcessName(construction.PrerequisitesParams, construction.Level);
				spriteName = IconsHelper.GetUpgradeProcessSpriteName(
					IconsHelper.SpriteSizeType.Default,
					IconsHelper.SpriteColorType.Default);
				timelines.Add(new SpecializationTimelineInfo(name, new IconAndAtlas(spriteName, AtlasProvider.Atlases.UIAtlas), construction, getSlotIndex(), () => ShowUIScreen.ShowBaseBuildingsScreen(buildingId), false, ProcessType.Construction));
				isTopSlotOccupied = true;

				// While upgrading, every specialization except TWC shows only the construction
				// row. TWC goes on to add its repair rows after it.
				if (specialization != BuildingParams.SpecializationType.TWC)
				{
					return timelines;
				}
			}

			// some buildings could not be used by the user if there is no building in specialization
			Building specializationBuilding = userPlanet.GetBuilding(specialization);
			// A null result lets callers tell "no usable building" apart from an empty list of
			// slots.
			if (specializationBuilding == null || specializationBuilding.Level == 0)
			{
				return null;
			}

			switch (specialization)
			{
				case BuildingParams.SpecializationType.TechDeveloper:
				{
					// standard timeline for building
					if (autoApply) ApplyResearch(user);
					// Each research slot adds at most one row: either the running research or an
					// idle row that opens the technologies list.
					foreach (ActionEntitySlot<Research, ResearchInfo> researchSlot in userPlanet.ResearchesBuilding.Slots)
					{
							bool isNotAppliedYet = researchSlot.Entity != null && !researchSlot.Entity.IsApplied;

							// Skips slots that have no available time, unless they still hold a
							// completed research that has not been applied. For example,
							// AvailableTimeS 0 with a null entity is skipped, while AvailableTimeS
							// 0 with an unapplied finished research is kept as an idle row.
							if (researchSlot.AvailableTimeS == 0 && !isNotAppliedYet) continue;

							Research research = researchSlot.Entity;
							// A research that is not running shows as an idle row, whether it has
							// finished or the slot is empty.
							if (research != null && IsProcessActive(research))
							{
								name = TimelineHelper.GetShortTimelineProcessName(research.PrerequisitesParams, research.Level);
								spriteName = IconsHelper.GetResearchProcessSpriteName(
									IconsHelper.SpriteSizeType.Default,
									IconsHelper.SpriteColorType.Default);
								// The id is copied to a local so that the click lambda captures
								// the string.
								string technologyId = research.Id;

								timelines.Add(new SpecializationTimelineInfo(name, new IconAndAtlas(spriteName, AtlasProvider.Atlases.UIAtlas), research, getSlotIndex(),
									() => ShowUIScreen.ShowTechnologyScreen(technologyId), researchSlot.IsBoostSlot, ProcessType.Research));
							}
							else
							{
								timelines.Add(new SpecializationTimelineInfo(getSlotIndex(), () => ShowUIScreen.ShowTechnologiesScreen(string.Empty),
									researchSlot.IsBoostSlot));
							}
					}
					break;
				}
				case BuildingParams.SpecializationType.ShipyardBCIIP:
				{
					if (autoApply) ApplyDefenseProduction(userPlanet);
					UnitProductionBuilding prod = userPlanet.UnitProductionBuildings.GetUnitProductionBuilding(specialization);
					foreach (ActionEntitySlot<UnitProduction, UnitProductionInfo> researchSlot in prod.Slots)
					{
							bool isNotAppliedYet = researchSlot.Entity != null && !researchSlot.Entity.IsApplied;

							if (researchSlot.AvailableTimeS == 0 && !isNotAppliedYet) continue;
							UnitProduction defenseProduction = researchSlot.Entity;
							// When autoApply is true, a non-running production counts as free.
							// When it is false, any existing entity, even a finished one, shows as
							// a process row. A free row is added only while the planet has spare
							// defense volume.
							if (defenseProduction == null || (!IsProcessActive(defenseProduction) && autoApply))
							{
								if (UserPlanetHelper.HasFreeDefenseVolume(userPlanet))
								{
									timelines.Add(new SpecializationTimelineInfo(getSlotIndex(), () => OnManufacture(specialization),
										researchSlot.IsBoostSlot));
								}
							}
							else
							{
								name = TimelineHelper.GetShortTimelineProcessName(defenseProduction);
								string boostSpriteName = IconsHelper.GetDefaultEntitySpriteName(defenseProduction.Params);
								spriteName = IconsHelper.GetUnitSpriteName(defenseProduction.Params,
									IconsHelper.SpriteSizeType.Default, IconsHelper.SpriteColorType.BlackAndWhite);
								string unitId = defenseProduction.Id;
								timelines.Add(new SpecializationTimelineInfo(name,
									new IconAndAtlas(spriteName, AtlasProvider.Atlases.IconsAtlas), defenseProduction, getSlotIndex(),
									() => ShowUIScreen.ShowFleetConstructionScreen(unitId, specialization), researchSlot.IsBoostSlot,
									ProcessType.UnitProduction,
									new IconAndAtlas(boostSpriteName, AtlasProvider.Atlases.IconsAtlas)));
							}
					}

					break;
				}
				case BuildingParams.SpecializationType.TWC:
				{
					if (autoApply) ApplyRepair(userPlanet);
					// add repair process if it's active
					bool hasActiveRepairProcess = false;
					foreach (UnitRepair repairProcess in userPlanet.UnitRepairs)
					{
						if (repairProcess == null) continue;
						// The same autoApply rule applies here: without auto-apply, a finished
						// repair still gets a row.
						if (!IsProcessActive(repairProcess) && autoApply) continue;
						hasActiveRepairProcess = true;

						// get spirte name of unit in repair process
						UnitInfo strongestUnit = UnitsHelper.GetStrongest(repairProcess.UnitsToRepair);
						name = TimelineHelper.GetShortTimelineProcessName(repairProcess);
						const IconsHelper.SpriteSizeType repairSpriteSizeType = IconsHelper.SpriteSizeType.Medium;
						spriteName = IconsHelper.GetUnitSpriteName(strongestUnit.Id, repairSpriteSizeType, IconsHelper.SpriteColorType.BlackAndWhite);
						timelines.Add(new SpecializationTimelineInfo(name,
							new IconAndAtlas(spriteName, AtlasProvider.Atlases.IconsAtlas), repairProcess, getSlotIndex(), () => ShowUIScreen.ShowCurrentRepairScreen(repairProcess),false, ProcessType.Twc));
					}

					// show repair option in idle state only if there is no repair or unit filling process
					if (!hasActiveRepairProcess)
					{
						// use convenient hack: if there are stored units, then there is a repair process
						WarpModule twc = user.Warp;
						if (twc.UnitsToRepair.Any())
						{
							// find any repair process, sometimes users don't use the assigned repair process
							var repairProcess = GameClient.Instance.User.Planets.Planet.UnitRepairs.FirstOrDefault(q =>  q.IsActive && !q.IsComplete);
							// Adds the idle repair-workshop row when some active, unfinished
							// repair exists on the client user's planet, or when no construction
							// row is taking the top slot. This lookup reads
							// GameClient.Instance.User rather than the user parameter.
							if (repairProcess != null || !isTopSlotOccupied)
								timelines.Add(new SpecializationTimelineInfo(getSlotIndex(), () => ShowUIScreen.ShowTwcScreen(WarpComplexScreenView.ViewComposition.RepairWorkshop), false, ProcessType.Twc));
						}
						// could be more than 3 slots, need to count on SelectRepairUnitsModal
						else if (twc.Slots.Any(q => q.Contents.IsFilled && !q.Contents.IsUsed))
							if (!isTopSlotOccupied)
								timelines.Add(new SpecializationTimelineInfo(getSlotIndex(), () => ShowUIScreen.ShowTwcScreen(WarpComplexScreenView.ViewComposition.WarpBeacons), false, ProcessType.Twc));
					}
					break;
				}
				case BuildingParams.SpecializationType.ShipyardPCITI:
				{
					// Attack unit production follows the defense branch, except that free rows are
					// not limited by volume.
					if (autoApply) ApplyUnitProduction(userPlanet);
					UnitProductionBuilding prod = userPlanet.UnitProductionBuildings.GetUnitProductionBuilding(specialization);
					foreach (ActionEntitySlot<UnitProduction, UnitProductionInfo> researchSlot in prod.Slots)
					{
							bool isNotAppliedYet = researchSlot.Entity != null && !researchSlot.Entity.IsApplied;

							if (researchSlot.AvailableTimeS == 0 && !isNotAppliedYet) continue;
							UnitProduction unitProduction = researchSlot.Entity;
							// An empty slot, or a non-running production under autoApply, becomes
							// an idle row that opens the manufacture screen.
							if (unitProduction == null || (!IsProcessActive(unitProduction) && autoApply))
							{
								timelines.Add(new SpecializationTimelineInfo(getSlotIndex(), () => OnManufacture(specialization),
									researchSlot.IsBoostSlot));
							}
							else
							{
								name = TimelineHelper.GetShortTimelineProcessName(unitProduction);
								string boostSpriteName = IconsHelper.GetDefaultEntitySpriteName(unitProduction.Params);
								spriteName = IconsHelper.GetUnitSpriteName(unitProduction.Params,
									IconsHelper.SpriteSizeType.Default, IconsHelper.SpriteColorType.BlackAndWhite);
								string unitId = unitProduction.Id;
								timelines.Add(new SpecializationTimelineInfo(name,
									new IconAndAtlas(spriteName, AtlasProvider.Atlases.IconsAtlas), unitProduction, getSlotIndex(),
									() => ShowUIScreen.ShowFleetConstructionScreen(unitId, specialization), researchSlot.IsBoostSlot,
									ProcessType.UnitProduction,
									new IconAndAtlas(boostSpriteName, AtlasProvider.Atlases.IconsAtlas)));
							}
					}

					break;
				}
				// Specializations such as UnitManufacturer, CyberPlant, MCC and Corporation have
				// no timeline rows here and get null.
				default:
					{
						return null;
					}
			}

			return timelines;
		}

		public static void ApplyCompletedProcesses(ApplicableEntityType applicableEntityType)
		{
			// The command is queued with IgnoreAny and no callback, so the caller gets no result
			// or error back.
			GameClient.Instance.Commander.EnqueueCommand(new ApplyEntityCompletion(applicableEntityType),
				CommandFailBehaviour.IgnoreAny, null);
		}

		public static bool CanStartConstruction(string buildingId, UserPlanet userPlanet, bool ignoreMildReasons = false)
		{
			// Returns true on success. If ignoreMildReasons is set, a resources-not-enough error
			// also counts as true, so the button stays usable; any other error code returns false.
			VoidResult result = userPlanet.BuildingsModule.CanStartConstruction(buildingId, userPlanet);
			if (result.Success) return true;

			// it could be succeed, but fail for this button instance
			return ignoreMildReasons && result.ErrorCode == ErrorCode.Resources_NotEnough;
		}

		public static bool HasCompletedResearches(User user)
		{
			// A research counts as pending here when it has completed but has not yet been
			// applied.
			return user.Technologies.Researches.Any(q => q.IsComplete() && !q.IsApplied);
		}

		public static void ApplyResearch(User user)
		{
			if (HasCompletedResearches(user))
				ApplyCompletedProcesses(ApplicableEntityType.Research);
		}

		public static void ApplyDefenseProduction(UserPlanet userPlanet)
		{
			// Only the Defense category is checked, which matches what GetAllowedCategories gives
			// for ShipyardBCIIP.
			if (userPlanet.UnitProductionBuildings.GetCompletedProduction(CategoryType.Defense) != null)
				ApplyCompletedProcesses(ApplicableEntityType.DefenceUnitProduction);
		}

		public static void ApplyUnitProduction(UserPlanet userPlanet)
		{
			// Either of the Attack and Attack2 categories triggers the one UnitProduction apply
			// command. These are the categories allowed for ShipyardPCITI.
			if (userPlanet.UnitProductionBuildings.GetCompletedProduction(CategoryType.Attack) != null || userPlanet.UnitProductionBuildings.GetCompletedProduction(CategoryType.Attack2) != null)
				ApplyCompletedProcesses(ApplicableEntityType.UnitProduction);
		}

		public static void ApplyRepair(UserPlanet userPlanet)
		{
			if (userPlanet.UnitRepairs.Any(q => q.IsComplete))
				ApplyCompletedProcesses(ApplicableEntityType.UnitRepair);
		}

		/// <summary>
		/// Specializations other than the two shipyards get an empty list.
		/// </summary>
		public static List<CategoryType> GetAllowedCategories(BuildingParams.SpecializationType specialization)
		{
			switch (specialization)
			{
				case BuildingParams.SpecializationType.ShipyardBCIIP:
					return new List<CategoryType> { CategoryType.Defense };
				case BuildingParams.SpecializationType.ShipyardPCITI:
					return new List<CategoryType> { CategoryType.Attack, CategoryType.Attack2 };
			}

			return new List<CategoryType>();
		}

		/// <summary>
		/// Each handled specialization matches exactly one "full" buff type. All other
		/// specializations return false.
		/// </summary>
		public static bool IsFinishedBuffRelevant(BuildingParams.SpecializationType specialization, Buff buff)
		{
			switch (specialization)
			{
				case BuildingParams.SpecializationType.ShipyardPCITI:
					return buff.Params.BuffType == BoostTypes.ShipyardPCITI_full;
				case BuildingParams.SpecializationType.ShipyardBCIIP:
					return buff.Params.BuffType == BoostTypes.ShipyardOrbital_full;
				case BuildingParams.SpecializationType.TechDeveloper:
					return buff.Params.BuffType == BoostTypes.ResearchBuilding_full;
			}

			return false;
		}

		private static bool IsProcessActive(TimelineEntity timelineEntity)
		{
			// A process whose time has run out but is not yet marked complete counts as not
			// active.
			return timelineEntity != null && timelineEntity.IsActive && !timelineEntity.IsComplete && !timelineEntity.IsTimeOver;
		}

		/// <summary>
		/// Row kind used by the timeline UI. Idle marks a slot with no running process.
		/// </summary>
		public enum ProcessType
		{
			Idle,
			Construction,
			UnitProduction,
			Research,
			Twc
		}
	}
}
