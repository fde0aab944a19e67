/*
 * Drives production of a unit in the shipyard. It keeps the chosen count and derives how many
 * units may be built from the production queue volume and, for defence units, from the defence
 * volume. Cost, time and tooltip values are computed from these. Resource income and loss,
 * completed research and planet unit count changes all rerun UpdateValues, which recalculates the
 * limits, raises LimitsUpdated only when they change, refreshes the tooltip and raises
 * ValuesUpdated. BuildSelectedUnit runs a chain of checks before queuing StartUnitProductionCmd.
 */
using System;
using Client.Base;
using Client.Helpers;
using Core;
using MelveLia.UnityLogClient;
using QUATELOR.Common;
using static QUATELOR.Common.Helpers.NFormatHelperEnums;
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Localization;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using UI.Helpers;
using UI.NDialogs.DialogMessage;
using UI.NDialogs.DialogYesNo;
using UI.NScreens.NResourcesContextUseScreen;
using UnityEngine;
using Resources = SA.Shared.Logic.Storable.UserLogic.Resources;

namespace UI.NScreens.ShipyardScreen.States
{
    public class ShipyardProductionViewModel : ShipyardBaseViewModel
    {
        /// <summary>
        /// Error code returned by CanStartUnitProduction that BuildSelectedUnit answers with its
        /// own yes/no dialog.
        /// </summary>
        private const int ExceededItemStartTimeLimitErrorCode = 706;

        #region ViewModel

        public UnitParams UnitParams { get; private set; }
        
        public int UnitsToBuild { get; private set; }

        public long MaxBuildLimit { get; private set; }

        public long MinBuildLimit { get; private set; }
        
        public long LimitByQueue { get; private set; }
        
        public long DefenceLimit { get; private set; }

        /// <summary>
        /// Limits from the previous UpdateValues, compared there to decide whether LimitsUpdated is
        /// raised; both are reset to 0 on setup and on state entry.
        /// </summary>
        private long _prevMaxValue;
        private long _prevMaxLimit;

        public event Action ValuesUpdated = () => { };
        public event Action LimitsUpdated = () => { };

        public event Action UnitsCountUpdated = () => { };

        public ShipyardProductionViewModel()
        {
            Model.OnResourcesIncome += (resources, reason) => UpdateValues();
            Model.OnResourcesLoss += (resources, reason) => UpdateValues();
            Model.OnResearchCompleted += research => UpdateValues();
            Model.OnPlanetUnitsCountChanged += UpdateValues;
        }

        public int MaxCountWeCanBuy { get; private set; }
        
        /// <summary>
        /// Volume the chosen count takes, per-unit volume times count; for example, Units 30 and 4
        /// units give 120.
        /// </summary>
        public long BuildVolume => UnitParams.Units * UnitsToBuild;
        public long ProductionQueue => UserPlanetHelper.GetProductionQueue(UnitParams.Id);

        public long FreeDefenceVolume => UserPlanetHelper.GetFreeDefenceVolume();

        public long DefenceVolumeLimit => UserPlanetHelper.GetDefenseVolumeLimit();

        public int TotalUnitCount
        {
            get
            {
                var planetCount = UserPlanetHelper.GetUnitCountOnPlanet(UnitId);
                return planetCount + UnitsToBuild;
            }
        }

        public string TotalBuildTime
        {
            get
            {
                var singleTime = GameClient.Instance.PlanetProvider.UserPlanet.CalculateDuration(UnitParams);
                var totalTime = singleTime * UnitsToBuild;
                // A count of 0 makes the product 0, so the time of a single unit is shown instead;
                // for example, 30 s per unit shows 30 s, not 0.
                totalTime = totalTime > 0 ? totalTime : singleTime;
               return TimeFormatHelper.ApplyFormatTime(totalTime, ValueFormatTime.Process);
            }
        }

        private UnitProductionBuilding Building
        {
            get
            {
                var building = GameClient.Instance.PlanetProvider.UserPlanet.UnitProductionBuildings.GetUnitProductionBuilding(UnitParams.Category);
                return building;
            }
        }
        #endregion
        
        /// <summary>
        /// Returns true when the count does not fit the free defence space, or when the defence
        /// volume leaves room for no unit at all, so true means the count is blocked.
        /// </summary>
        public bool CanBuildCount(int unitsCount)
        {
            var notEnoughSpace = !UserPlanetHelper.IsEnoughSpaceForDefenceUnits(UnitParams.Units, unitsCount);
            var checkBattleWarheadLimit = UserPlanetHelper.GetDefenceBuildLimitByVolume(UnitParams.Units) == 0;
            return notEnoughSpace || checkBattleWarheadLimit;
        }

        /// <summary>
        /// Scales each of the three resource costs by UnitsToBuild; a count of 0 gives zero costs.
        /// </summary>
        public Resources RequiredResources => 
            new Resources
            {
                Polymer = UnitParams.Resources.Polymer * UnitsToBuild,
                Metal = UnitParams.Resources.Metal * UnitsToBuild,
                AM = UnitParams.Resources.AM * UnitsToBuild
            };

        protected override void OnSetup()
        {
            base.OnSetup();
            UnitParams = GameParams.Instance.GetUnitParams(ViewParams.Value);
            // Clearing the previous limits makes the first UpdateValues compare against 0, so
            // LimitsUpdated fires whenever either new limit is non-zero.
            _prevMaxValue = 0;
            _prevMaxLimit = 0;
            UpdateValues();
        }

        public override void EnterState()
        {
            UnitParams = GameParams.Instance.GetUnitParams(ViewParams.Value);
            _prevMaxValue = 0;
            _prevMaxLimit = 0;
            UpdateValues();
        }

        /// <summary>
        /// Unlike the activate and locked states, no substate is refused here; ValuesUpdated
        /// follows so that views refresh for the new substate.
        /// </summary>
        public override void EnterSubstate(ShipyardSubstate substate)
        {
            OnSubstateEntered(substate);
            ValuesUpdated();
        }
        
        /// <summary>
        /// Checks run in this order. A zero count shows a warning message. A busy manufacturer for
        /// the building's specialization stops without a command. Code 706 from
        /// CanStartUnitProduction offers a yes/no dialog, and yes opens the boost categories
        /// screen. A resource shortfall opens the resources context screen for the full cost. Only
        /// when every check passes is the command queued and a resources-removed log line sent.
        /// </summary>
        public void BuildSelectedUnit()
        {
            // There is some way to build zero units. We need to show popup and 
            // do not proceed actions.
            if (UnitsToBuild == 0)
            {
                var parameters = new MessageDialogParameters(string.Empty, NLocaleSystem.GetString("N_Fleet_MSG_ZeroShipsWarning"), NLocaleSystem.GetString("Common_OkBtn"));
                MainApplication.Instance.DialogManager.Show(QUATELORDialogType.Message, parameters, null, null);
                return;
            }
            
            if (!UserPlanetHelper.CheckIfUnitManufacturerIsFree(Building.SpecializationType))
                return;

            VoidResult cannotStartUnitProductionReason = Model.UserPlanet.UnitProductionBuildings.CanStartUnitProduction(UnitId, UnitsToBuild);
            if (cannotStartUnitProductionReason.Failure && (int)cannotStartUnitProductionReason.ErrorCode == ExceededItemStartTimeLimitErrorCode)
            {
                string messageText = NLocaleSystem.GetString("buffslot_expires_sooner_production");
                MainApplication.Instance.DialogManager.Show(QUATELORDialogType.YesNo, new YesNoDialogParameters(string.Empty, messageText, NLocaleSystem.GetString("Common_YesBtn"), NLocaleSystem.GetString("Common_NoBtn")), (INUIDialogResult result) =>
                {
                    YesNoDialogResult yesNoResult = (YesNoDialogResult)result;
                    if (yesNoResult.YesClicked)
                    {
                        ShowUIScreen.ShowBoostCategoriesScreen(NScreens.NBoostCategoriesScreen.StartShowingBoostCategoriesFrom.Peace);
                    }
                });
                return;
            }
            
            // Total cost of the order; for example, 50 metal per unit times 4 units is 200 metal,
            // and this total decides the shortfall branch.
            Resources res = UnitParams.Resources * UnitsToBuild;
            if (Model.UserPlanet.Resources.IsLess(res, true))
            {
                NResourcesContextUseScreenParameters screenParameters = new NResourcesContextUseScreenParameters(res, TimelineHelper.GetFullUnitTimelineProcessName(UnitParams, UnitsToBuild), IconsHelper.GetDefaultEntitySpriteName(UnitParams), new ItemTarget() { Id = UnitParams.Id, TargetType = EntityParams.EntityType.Unit });
                QUATELOR.QUATELORSystem.Instance.ShowScreen(QUATELOR.Screens.ScreenType.ResourcesContext, screenParameters);
                return;
            }

            GameClient.Instance.Commander.EnqueueCommand(new StartUnitProductionCmd()
            {
                EntityId = UnitId,
                Count = UnitsToBuild,
            });

            // The log line carries the unit id, the count and the total cost computed above.
            LogManager.SendCustomLogMessage("ResourcesRemoved", "ShipyardProduction"+UnitId, ";"+ $"count={UnitsToBuild};" + res.ToString());
        }

        public void SetUnitsCount(int count, bool updateSlider = false)
        {
            UnitsToBuild = count;
            UpdateValues();

            // The recalculation and ValuesUpdated happen on every call; UnitsCountUpdated is
            // raised afterwards only when updateSlider is true.
            if (updateSlider)
            {
                UnitsCountUpdated();
            }
        }

        public bool IsDefenceUnit => UnitParams != null &&
                                     UnitParams.Category == UnitParams.CategoryType.Defense;
        

        public void RequestShowTooltip(GameObject target)
        {
            OnShowTooltip(BuildVolume, ProductionQueue, target);
        }

        private void UpdateValues()
        {
            LimitByQueue = GetLimitByQueueVolume();
            // Non-defence units get int.MaxValue, so the Math.Min below takes the queue limit
            // alone.
            DefenceLimit = IsDefenceUnit ? UserPlanetHelper.GetDefenceBuildLimitByVolume(UnitParams.Units) : int.MaxValue;
            
            MaxBuildLimit = Math.Min(LimitByQueue, DefenceLimit);
            // At least one unit can be chosen whenever the maximum is positive; a maximum of 0
            // collapses the range to 0..0.
            MinBuildLimit = MaxBuildLimit > 0 ? 1 : 0;
            MaxCountWeCanBuy = GetMaxCountWeCanBuy();

            // Fires when either the queue limit or the overall maximum differs from the previous
            // pass; the new values are recorded afterwards for the next comparison.
            if (LimitByQueue != _prevMaxValue || MaxBuildLimit != _prevMaxLimit)
            {
                LimitsUpdated();
            }


            _prevMaxValue = LimitByQueue;
            _prevMaxLimit = MaxBuildLimit;

            OnUpdateTooltip(BuildVolume, ProductionQueue);
            ValuesUpdated();
        }

        /// <summary>
        /// Counts how many units the planet's current resources pay for, capped by the queue limit
        /// and, for defence units, by the defence volume limit. For example, with a queue limit of
        /// 10, a cost of 50 metal only and 120 metal held, floor(2.4) gives 2. Any exception yields
        /// 0 and is reported silently.
        /// </summary>
        private int GetMaxCountWeCanBuy()
        {
            int count;
            try
            {
                User user = GameClient.Instance.User;
                var playerResources = user.Planets.Planet.Resources;
                int volumeLimit = GetLimitByQueueVolume();
                int maxUnitCount = volumeLimit;
                foreach (var type in Resources.Types)
                {
                    var resourcesCost = UnitParams.Resources.GetValue(type);
                    // Costs below 0.001 are treated as free, which also keeps the division below
                    // from dividing by zero.
                    if (resourcesCost < 0.001f)
                        continue;
                    var playerHas = playerResources.GetValue(type);
                    int maxByThis = (int) Math.Floor(playerHas / resourcesCost);
                    maxUnitCount = Math.Min(maxUnitCount, maxByThis);
                }

                // The count is raised to at least 1 before the queue cap is applied, so with
                // nothing affordable the result is still 1 while the queue limit is 1 or more; for
                // example, 0 affordable and a limit of 10 gives 1.
                count = Math.Min(Math.Max(maxUnitCount, 1), volumeLimit);
                if (IsDefenceUnit)
                {
                    var limitByWh = UserPlanetHelper.GetDefenceBuildLimitByVolume(UnitParams.Units);
                    count = Math.Min(count, limitByWh);
                }
            }
            catch (Exception e)
            {
                count = 0;
                Core.ErrorHandling.GameError.Silent(Core.ErrorHandling.GameErrorType.Excp, "NFleetnormalStateView", e.ToString());
            }

            return count;
        }

        private int GetLimitByQueueVolume()
        {
            if (UnitParams == null)
            {
                return 0;
            }

            var queue = UserPlanetHelper.GetProductionQueue(UnitParams.Id);
            // Gives the whole units that fit in the queue volume, with the cast dropping the
            // fraction; for example, a queue of 1000 and Units 30 gives 33. Returns 0 while
            // UnitParams is not loaded.
            int limitByQueue = (int) (queue / UnitParams.Units);

            return limitByQueue;
        }
    }
}
