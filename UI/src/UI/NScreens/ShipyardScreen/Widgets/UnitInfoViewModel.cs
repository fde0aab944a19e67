/*
 * Computes the stats shown in the unit info panel for one unit id. Power and event points scale
 * with a unit count. Damage, HP, speed, fuel and capacity are the unit's base values with the
 * user's bonuses applied. OnSetup looks up the parameters and resets the count to one, and
 * research, first-level building completion and finished buffs trigger a full recalculation. Each
 * change ends by raising ValuesUpdated, which the widget uses to redraw.
 */
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Modules.UserLogic.Buffs;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.Technologies;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Parameters.GameParameters;
using System;
using System.Collections.Generic;
using UI.Helpers;
using UI.NScreens.ShipyardScreen.States;
using UnityEngine;

namespace UI.NScreens.ShipyardScreen.Widgets
{
    public class UnitInfoViewModel : ViewModelBase<ViewParams<string>, ShipyardEventsMonitor>
    {
        UnitParams _unitParams;
        int _unitCount;
        /// <summary>
        /// Weapon and engine keys are the unit id followed by these suffixes; for example, an id of
        /// abc gives abc_weapon.
        /// </summary>
        const string WeaponPostfixKey = "_weapon";
        const string EnginePostfixKey = "_engine";

        public event Action ValuesUpdated = () => { };

        #region PUBLIC_PROPERTIES
        public long Power { get; private set; }
        public long Damage { get; private set; }
        public long Hp { get; private set; }
        public int Speed { get; private set; }
        public long Units { get; private set; }
        public long Fuel { get; private set; }
        public long Capacity { get; private set; }
        public int EventPoints { get; private set; }
        /// <summary>
        /// Name, Weapon and Engine are localisation ids, not display text; the widget assigns them
        /// to label Id fields.
        /// </summary>
        public string Name => $"Unit_Name_{ _unitParams.Id }";
        public string Weapon => _unitParams.Id + WeaponPostfixKey;
        public string Engine => _unitParams.Id + EnginePostfixKey;
        /// <summary>
        /// Decided from the view parameter id rather than from the looked-up parameters.
        /// </summary>
        public bool IsShip => !Client.Helpers.UserPlanetHelper.IsDefenceUnit(ViewParams.Value);
        #endregion

        public void SetCount(int unitCount)
        {
            // Counts below one are clamped, so 0 or -5 become 1, and power and event points always
            // describe at least one unit.
            _unitCount = Mathf.Max(1, unitCount);
            // Only the count-dependent values are recomputed here, since the boosted stats do not
            // depend on the count.
            UpdateCount();
            ValuesUpdated();
        }

        protected override void OnSetup()
        {
            base.OnSetup();
            _unitParams = SA.Shared.Logic.Parameters.GameParameters.GameParams.Instance.GetUnitParams(ViewParams.Value);
            _unitCount = 1;
            RecalculateStats();
        }
        
        protected override void Subscribe()
        {
            base.Subscribe();

            Model.OnResearchApplied += OnResearchApplied;
            Model.OnBuildingFirstLevelCompleted += OnBuildingFirstLevelCompleted;
            Model.OnBuffDone += OnBuffDone;
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();

            Model.OnResearchApplied -= OnResearchApplied;
            Model.OnBuildingFirstLevelCompleted -= OnBuildingFirstLevelCompleted;
            Model.OnBuffDone -= OnBuffDone;
        }

        void OnBuffDone(Buff buff)
        {
            RecalculateStats();
        }

        void OnBuildingFirstLevelCompleted(SA.Shared.Logic.Modules.UserLogic.User user, UserPlanet planet, Construction construction)
        {
            RecalculateStats();
        }
        
        void OnResearchApplied(SA.Shared.Logic.Modules.UserLogic.User user, IList<Research> researches)
        {
            RecalculateStats();
        }

        void UpdateCount()
        {
            // Example: after SetCount(3), power and event points are computed for a group of three
            // units of this type.
            Power = Fleet.CalculateFleetPower(_unitParams, _unitCount, GameClient.Instance.User.Bonuses);
            // The event point result is narrowed to int by the cast.
            EventPoints = (int)EventsHelper.GetProductionEventPoints(_unitParams, _unitCount);
        }

        void RecalculateStats()
        {
            UpdateCount();
            Damage = GetBoostedValue(_unitParams.Damage, BoostTypes.DamageBoost);
            Hp = GetBoostedValue(_unitParams.Hp, BoostTypes.HpBoost);
            Speed = GetBoostedValue(_unitParams.Speed, BoostTypes.Speed);
            Fuel = GetBoostedValue(_unitParams.Fuel, BoostTypes.Fuel);
            Capacity = GetBoostedValue(_unitParams.Capacity, BoostTypes.GatheringCapacity);
            // Units is copied from the parameters without any bonus.
            Units = _unitParams.Units;
            ValuesUpdated();
        }

        /// <summary>
        /// The bonus lookup passes the unit id, so bonuses tied to this unit apply. The int
        /// overload serves Speed.
        /// </summary>
        long GetBoostedValue(long value, BoostTypes boost)
        {
            long boostedValue = Model.User.Bonuses.ApplyBonusTo(value, boost, ViewParams.Value);
            return boostedValue;
        }

        int GetBoostedValue(int value, BoostTypes boost)
        {
            int boostedValue = Model.User.Bonuses.ApplyBonusTo(value, boost, ViewParams.Value);
            return boostedValue;
        }
    }
}
