/*
 * Warms the resource pool at login by pre-instantiating UI, building, pipe, tech-tree and effect
 * prefabs through MainResources.CacheInstances, each with a path, an instance count and a flag.
 * The trail-effect system is pre-cached first. After that, devices whose performance status is G
 * or B skip all prefab caching. For the rest, the work splits on whether the user has not yet
 * passed the tutorial, and such first-login users get larger or extra caches for tutorial,
 * construction and map content. The result is set synchronously, so the task finishes within
 * Enter.
 */
using System;
using Core;
using Core.Resources.Dynamic;
using Core.SceneLoader.TaskManager;
using Game.LocalMode.Behaviour.Buildings;
using QUATELOR;
using QUATELOR.Widgets;
using UI.NScreens.NTechnologiesScreen.Items;
using UI.NStandalones;
using UnityEngine;
using Type = System.Type;
using Connector = UI.NScreens.NTechnologiesScreen.Items.NTechnologiesScreenWrapCellItem.Connector;

namespace Login.Tasks
{
	public class LoginTaskPrepareCache : BaseTaskWithResult
	{
		public override void Enter()
		{
			base.Enter();

			// First login here means the user has not passed the tutorial, and this flag drives
			// every conditional count and block below.
			var isFirstLogin = !GameClient.Instance.User.PassedTutorial;
			var app = MainApplication.Instance;
			// This runs before the performance check, so trail effects are pre-cached even on
			// devices that skip the rest.
			QUATELORSystem.Instance.TrailEffectSystem.PreCache();
			var performanceStatus = app.Performance.DevicePerformance;
			// For these two statuses the task succeeds at once and caches none of the prefabs
			// below.
			if (performanceStatus == Core.Hardware.MainPerformance.PerformanceStatus.G ||
			    performanceStatus == Core.Hardware.MainPerformance.PerformanceStatus.B)
			{
				Result = TaskExecuteResultType.Succeded;
				return;
			}

			var mainResources = app.MainResources;

			mainResources.CacheInstances("QUATELORScreens/Base/Prefab_BuildingLabel", 15, true);
			mainResources.CacheInstances("QUATELORScreens/Base/Prefab_BuildingProcess", 15, true);
			// First-login users get twice as many benefit items: 12 instead of 6.
			mainResources.CacheInstances("QUATELORScreens/BuildingScreen/Items/BenefitListItem", isFirstLogin ? 12 : 6, false);
			mainResources.CacheInstances("QUATELORScreens/BuildingScreen/Items/RequirementListItem", 4, false);
			mainResources.CacheInstances("QUATELORScreens/BuildingScreen/Items/ResourceRequirementListItem", 3, false);
			mainResources.CacheInstances("QUATELORScreens/ShipyardScreen/ShipyardUnitItem", 15, true);
			mainResources.CacheInstances("QUATELORScreens/FleetSendScreen/Prefab_SendFleetShipItem", 10, true);
			mainResources.CacheInstances("CommonWidgets/WidgetShipRenderedCard", 1, true);
			if (isFirstLogin)
			{
				mainResources.CacheInstances("CommonWidgets/V2/Prefab_WidgetCommonResourceItem_V2", 3, true);
				mainResources.CacheInstances("QUATELORStandaloneWidgets/RewardStandaloneWidget/RewardStandaloneWidgetListItem", 3, true); 
				mainResources.CacheInstances("QUATELORStandaloneWidgets/ValueChangeNotificationWidget/ValueChangeNotificationWidget", 3, true);
			}

			// Each BuildingVisualType value caches its main building prefab. On first login it
			// also caches its level-up effect, repair system, construction and placeholder
			// prefabs, which is five prefabs per type instead of one.
			foreach (BuildingVisualType visualType in Enum.GetValues(typeof(BuildingVisualType)))
			{
				var mainPrefabPath = BuildingVisual.GetResourcePath(visualType, ObjectType.Building);
				mainResources.CacheInstances(mainPrefabPath, 1, true);
				if (isFirstLogin)
				{
					var levelUpPath = BuildingVisual.GetResourcePath(visualType, ObjectType.LevelUpFx);
					var repairSystemPath = BuildingVisual.GetResourcePath(visualType, ObjectType.RepairSystem);
					mainResources.CacheInstances(levelUpPath, 1, true);
					mainResources.CacheInstances(repairSystemPath, 1, true);
					var constructionPath = BuildingVisual.GetResourcePath(visualType, ObjectType.Construction);
					var placeholderPath = BuildingVisual.GetResourcePath(visualType, ObjectType.Placeholder);
					mainResources.CacheInstances(constructionPath, 1, true);
					// These three types get two placeholder instances and every other type gets
					// one, so Radar caches 2 placeholders and any other type caches 1.
					var isMainBlockCell = visualType == BuildingVisualType.Radar
					                      || visualType == BuildingVisualType.Spaceport
					                      || visualType == BuildingVisualType.ScienceBlock;
					mainResources.CacheInstances(placeholderPath, isMainBlockCell ? 2 : 1, true);
				}
			}

			// One instance of each pipe prefab in the Pipes enum is cached, whether or not this is
			// a first login.
			foreach (Pipes pipeType in Enum.GetValues(typeof(Pipes)))
			{
				var pipePath = PipeVisual.GetPath(pipeType);
				mainResources.CacheInstances(pipePath, 1, true);
			}

			if (isFirstLogin)
			{
				// Tech-tree connector prefabs are cached only on first login: 6 instances each for
				// MidSoloMid, InMid and OutMid, and 4 for every other connector value.
				foreach (Connector connectorType in Enum.GetValues(typeof(Connector)))
				{
					var prefabPath = NTechnologiesScreenWrapCellItem.GetConnectorPath(connectorType);
					int  cacheCount;
					if (connectorType == Connector.MidSoloMid
					    || connectorType == Connector.InMid
					    || connectorType == Connector.OutMid)
					{
						cacheCount = 6;
					}
					else
					{
						cacheCount = 4;
					}

					mainResources.CacheInstances(prefabPath, cacheCount, true);
				}
			}

			mainResources.CacheInstances("QUATELORScreens/TechScreen/TechTreeWrapCell", 6, true);

			if (isFirstLogin)
			{
				mainResources.CacheInstances("QUATELORScreens/GlobalMap/EntityPopup/MapObjectPopupPanel", 1, true);
				mainResources.CacheInstances("CommonWidgets/FleetLines/FleetLine", 1, false);
				mainResources.CacheInstances("DynamicContent/GlobalMap/SkinnedMeshBatch", 2, true);
			}

			mainResources.CacheInstances("DynamicContent/LocalMap/BuildingsObjects/Effects/FXWaveGodlight", 1, true);
			mainResources.CacheInstances("DynamicContent/LocalMap/BuildingsObjects/Effects/repairBot", 3, true);
			mainResources.CacheInstances("DynamicContent/LocalMap/BuildingsObjects/Effects/Rover", 2, true);


			// The path joins the folder prefix with the widget class's simple name, so renaming a
			// widget class changes the path it loads. For example, ChatStandaloneWidget yields the
			// prefix followed by "ChatStandaloneWidget".
			mainResources.CacheInstances("QUATELORStandaloneWidgets/" + typeof(ChatStandaloneWidget).Name, 1, true);
			mainResources.CacheInstances("QUATELORStandaloneWidgets/" + typeof(HeaderStandaloneWidget).Name, 1, true);
			mainResources.CacheInstances("QUATELORStandaloneWidgets/" + typeof(MenuStandaloneWidget).Name, 1, true);
			mainResources.CacheInstances("QUATELORStandaloneWidgets/" + typeof(RewardStandaloneWidget).Name, 1, true);
			mainResources.CacheInstances("QUATELORStandaloneWidgets/" + typeof(ShopFxStandaloneWidget).Name, 1, true);
			mainResources.CacheInstances("QUATELORStandaloneWidgets/" + typeof(BlurBGStandaloneWidget).Name, 1, true);
			mainResources.CacheInstances("QUATELORStandaloneWidgets/" + typeof(ValueChangeNotificationStandaloneWidget).Name, 1, true);

			if (isFirstLogin)
			{
				mainResources.CacheInstances("QUATELORStandaloneWidgets/" + typeof(TutorialStandaloneWidget).Name, 1, true);
				mainResources.CacheInstances("CommonWidgets/TutorialHighlight/NTutorialBuildingHighlightPrefab", 1, true);
				mainResources.CacheInstances("CommonWidgets/TutorialHighlight/NTutorialInterfaceHighlight", 1, true);
				mainResources.CacheInstances("CommonWidgets/TutorialHighlight/NTutorialNPCHighlight", 1, true);

				// These render-target resources are cached by bare name, one instance each, only
				// on first login.
				mainResources.CacheInstances("radar_rt", 1, true);
				mainResources.CacheInstances("spaceport_rt", 1, true);
				mainResources.CacheInstances("scienceblock_rt", 1, true);
				mainResources.CacheInstances("espionageTech_rt", 1, true);
				mainResources.CacheInstances("LightFighter_rt", 1, true);
			}


			// Reached only when the performance check did not end the task, after all caching
			// calls above have run.
			Result = TaskExecuteResultType.Succeded;
		}
	}
}
