/*
 * Supplies building menu state to BuildingMenuView. Activation loads the building, its params,
 * specialization, max level, current construction and crystal instant-finish cost. Model start and
 * complete events, plus the discrete timeline tick, update the construction and cost. They then
 * raise the events the view refreshes on. InstantFinish and SpeedUp return at once unless
 * construction is in progress.
 */
using DialogYesNo = UI.NDialogs.DialogYesNo;
using System;
using Client;
using Client.Helpers;
using Client.Monitors;
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Modules;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.NDialogs;

using UnityEngine;
using Game.LocalMode;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Utilities;

using Buildings = SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using QUATELOR.Deprecated.Dialogs;
using DG.Tweening;

namespace UI.NScreens.NLocalMapScreen
{
	public class BuildingMenuViewModel : ViewModelBase<BuildingMenuViewParams, GameEventsMonitor>
	{
		/// <summary>
		/// SpeedUp uses this to hide the building menu when the construction has no params, so it
		/// must be set first.
		/// </summary>
		public LocalMapGameMode LocalMapGameModeRef;

		#region Events and setters/getters

		public event Action OnStateChanged;
		public event Action OnConstructionFinished;
		public event Action<VoidResult> OnConstructionInstantFinishFailed; 

		public event Action OnTimelineChanged;
		public event Action OnTimelineFinishTypeChanged;

		public bool CanStartConstruction => BuildingUIHelper.CanStartConstruction(BuildingId, Model.UserPlanet);
		/// <summary>
		/// A building object at level 0 counts as not built.
		/// </summary>
		public bool BuildingExists => Building != null && Building.Level > 0;
		public Building Building { get; private set; }
		public int BuildingLevel => BuildingExists ? Building.Level : 0;
		public int BuildingMaxLevel { get; private set; }
		/// <summary>
		/// An unbuilt building has level 0, so this is true then only if the max level is 0.
		/// </summary>
		public bool IsBuildingMaxLevel => BuildingLevel == BuildingMaxLevel;
		public bool BuildingBoosted => false;
		public string BuildingId => ViewParams.Target.BuildingName;
		public BuildingParams.SpecializationType Specialization { get; private set; }
		public Construction ConstructionProcess { get; private set; }

		public uint InstantCost { get; private set; }

		public bool IsConstructionInProgress => !IsConstructionCompleted && !IsConstructionConsideredCompleted;
		private bool IsConstructionConsideredCompleted = false;
		
		#endregion
		#region Cached getters

		/// <summary>
		/// Counts as completed when there is no process, or it is complete, out of time or
		/// inactive.
		/// </summary>
		private bool IsConstructionCompleted => ConstructionProcess == null || ConstructionProcess.IsComplete || ConstructionProcess.IsTimeOver || !ConstructionProcess.IsActive;
		private TimelinesModule TimelinesModule => Model.User.Timelines;

		#endregion

		#region Buttons 

		public void InstantFinish()
		{
			if (!IsConstructionInProgress) return;

			// The cost is recomputed at the moment of the press. The dialog result is cast to a
			// yes/no result, and only Yes starts the crystal instant finish. Success raises
			// OnConstructionFinished, which makes the view refresh; failure passes the result on.
			PurchasesHelper.TryPurchase(GetInstantCost(), PurchasesHelper.PurchaseType.SpeedUp,
				(QUATELOR.Deprecated.Dialogs.INUIDialogResult res) =>
				{
					DialogYesNo.YesNoDialogResult y = (DialogYesNo.YesNoDialogResult)res;
					if (y.YesClicked)
					{
						TimelineHelper.InstantFinish(this.ConstructionProcess, SA.Shared.Logic.Parameters.GameParameters.SpeedUpParams.Sufs.Crystall, (entityType) =>
						{
							// success!
							OnConstructionFinished.SafeInvoke();
						},
						(result, type) =>
						{
							this.OnConstructionInstantFinishFailed.SafeInvoke(result);
						});
					}
				});
		}

		public void SpeedUp()
		{
			if (!IsConstructionInProgress) return;

            var buildingParams = ConstructionProcess.Params;
            if (buildingParams == null)
            {
				// With no params to show a speed-up screen for, the building menu is hidden
				// through the base screen instead.
				LocalMapGameModeRef.ModeModel.BaseScreen.HideBuildingMenu(false, true, true);
                return;
            }

            UI.Helpers.ShowUIScreen.ShowSpeedUpScreen(ConstructionProcess, ConstructionProcess, null);
        }

		#endregion

		protected override void OnInitialized()
		{ }

		protected override void OnDeinitialized()
		{ }

		protected override void OnActivated()
		{
            // Building should be fetched before getting cost and params
			Building = Model.UserPlanet.GetBuilding(BuildingId);

            // We should trust the params
            var buildingParams = Building?.Params ?? GameParams.Instance.GetBuilding(BuildingId, 1);
			Specialization = buildingParams.Specialization;
			BuildingMaxLevel = GameParams.Instance.GetMaxBuildingLevel(Specialization);

			ConstructionProcess = Model.UserPlanet.BuildingsModule.GetConstruction(BuildingId);

			// A finish-type change is raised only when the cost crosses zero. For example, going
			// from 0 to 50 raises it, but going from 50 to 80 does not.
			uint cost = InstantCost;
			InstantCost = GetInstantCost();
			if (cost > 0 && InstantCost == 0 || cost == 0 && InstantCost > 0) 
				TimelineFinishTypeChanged();
		}

		protected override void OnDeactivated()
		{ }

		protected override void OnSetup()
		{

		}

		protected override void Subscribe()
		{
			Model.OnBuildingStarted += BuildingStarted;
			Model.OnBuildingCompleted += BuildingCompleted;

            // TimelineUpdated runs on each tick of the discrete timeline system while subscribed.
            GameClient.Instance.DiscreteUpdateTimelinesSystem.Subscribe(TimelineUpdated);
        }

		protected override void Unsubscribe()
		{
			Model.OnBuildingStarted -= BuildingStarted;
			Model.OnBuildingCompleted -= BuildingCompleted;

            GameClient.Instance.DiscreteUpdateTimelinesSystem.Unsubscribe(TimelineUpdated);
        }

		#region Event handling

		private void TimelineUpdated()
		{
			// We really need it, cause it's internal, not GM timer based works only in UI
			if (!IsConstructionInProgress) return;

			// As remaining time drops, the cost can fall to 0, say from 30 to 0. OnStateChanged
			// then makes the view swap the paid finish button for the free one.
			uint cost = InstantCost;
			InstantCost = GetInstantCost();

			// Here we invalidating cost
			// we can do something
			// but actually it's invoked
			// only for this problem, so..
			if (cost > 0 && InstantCost == 0)
				OnStateChanged.SafeInvoke();

			OnTimelineChanged.NullCheckInvoke();
		}

		private void TimelineFinishTypeChanged()
		{
			OnTimelineFinishTypeChanged.NullCheckInvoke();
        }

		private void BuildingStarted(User user, UserPlanet userPlanet, Construction construction)
		{
			// The model reports every building, so events for other buildings are ignored.
			if (construction.Id != BuildingId) return;

			// Construction process changed
			ConstructionProcess = construction;
			// Recomputes the cost for the new process and raises the timeline events the view
			// listens to.
			TimelineUpdated();
		}

		private void BuildingCompleted(User user, UserPlanet userPlanet, Construction construction)
		{
			if (construction.Id != BuildingId) return;

			// A first build has no Building at activation, so it is fetched once the construction
			// completes.
			if (Building == null)
				Building = Model.UserPlanet.GetBuilding(BuildingId);
			
			// Clearing the process ends the in-progress state, so GetInstantCost below returns 0.
			ConstructionProcess = null;
			uint cost = InstantCost;
			InstantCost = GetInstantCost();
			if (cost > 0 && InstantCost == 0)
				TimelineFinishTypeChanged();
			OnStateChanged.SafeInvoke();
		}

		#endregion
		#region Ext math
		
		private uint GetInstantCost()
		{
			if (!IsConstructionInProgress) return 0;

			TimeSpan remainingTime = ConstructionProcess.RemainingTime;

			// The remaining time is passed as float seconds and priced in the Crystall currency.
			uint cost = TimelinesModule.CalculateSpeedUpCost(
				(float)remainingTime.TotalSeconds,
				SA.Shared.Logic.Parameters.GameParameters.SpeedUpParams.Sufs.Crystall.ToString());

			return cost;
		} 

		#endregion
	}
}
