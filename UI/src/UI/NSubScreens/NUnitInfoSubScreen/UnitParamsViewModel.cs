/*
 * Computes the stat values shown for one unit type: base stats from the view params with the
 * user's bonuses applied, plus buff percentages for damage, speed, fuel, hp and cargo. RefreshData
 * runs on activation. It runs again whenever the monitored model reports a completed research, a
 * building's first completed level or a finished buff. Each of these events goes through
 * InvalidateData, which recomputes the public fields and then raises OnDataInvalidated so the view
 * can redraw. Subscribe and Unsubscribe add and remove the same three handlers.
 */
using Client;
using Client.Monitors;
using Core;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Localization;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Bonuses;
using SA.Shared.Logic.Modules.UserLogic.Buffs;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.Technologies;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Utilities;
using System;
using UI.Helpers;

namespace UI.NSubScreens.NUnitInfoSubScreen
{
    public class UnitParamsViewModel : ViewModelBase<UnitParamsViewParams, GameEventsMonitor>
    {
        /// <summary>
        /// These public fields are overwritten in full by each RefreshData call, so readers should
        /// take them after OnActivated or OnDataInvalidated.
        /// </summary>
        public long Power;
        public long Damage;
        public long Speed;
        public long Fuel;
        public long Hp;
        public long Units;
        public long Capacity;
        public float DamageBoost;
        public float SpeedBoost;
        public float FuelBoost;
        public float HpBoost;
        public float UnitsBoost;
        public float CapacityBoost;
        /// <summary>
        /// Baseline that is subtracted from a buff value when it is turned into a percentage delta,
        /// and is also passed to NGetBuff as its third argument.
        /// </summary>
        private const decimal DefaultBoostValue = 0;

        public event Action OnDataInvalidated;

        private string UnitId
        {
            get { return ViewParams.UnitParams.Id; }
        }

        /// <summary>
        /// Bonuses and Buffs read Model.User on each access rather than caching the modules.
        /// </summary>
        private BonusesModule Bonuses
        {
            get { return Model.User.Bonuses; }
        }

        private BuffsModule Buffs
        {
            get { return Model.User.Buffs; }
        }

        public string EngineType
        {
            get
            {
                return CommonUIHelpers.GetUnitEngine(UnitId);
            }
            
        }

        public string WeaponType
        {
            get
            {
                return CommonUIHelpers.GetUnitWeapon(UnitId);
            }
        }

        public UnitParamsViewModel()
        {
        }

        protected override void OnActivated()
        {
            RefreshData();
        }

        protected override void Subscribe()
        {
            Model.OnBuildingFirstLevelCompleted += BuildingFirstLevelCompleted;
            Model.OnResearchCompleted += ResearchCompleted;
            Model.OnBuffDone += BuffDone;
        }

        protected override void Unsubscribe()
        {
            Model.OnBuildingFirstLevelCompleted -= BuildingFirstLevelCompleted;
            Model.OnResearchCompleted -= ResearchCompleted;
            Model.OnBuffDone -= BuffDone;
        }

        private void RefreshData()
        {
            var unitParams = ViewParams.UnitParams;

            // Power comes from Fleet.CalculateUnitPower with the unit params and the user's
            // bonuses, not from the adjusted stats below.
            Power = Fleet.CalculateUnitPower(unitParams, Model.User.Bonuses);

            Damage = Bonuses.ApplyBonusTo(unitParams.Damage, BoostTypes.DamageBoost, unitParams.Id);
            DamageBoost = ConvertBoostValueToDelta(Buffs.NGetBuff(BoostTypes.DamageBoost, unitParams.Id, DefaultBoostValue));

            Speed = Bonuses.ApplyBonusTo(unitParams.Speed, BoostTypes.Speed, unitParams.Id);
            SpeedBoost = ConvertBoostValueToDelta(Buffs.NGetBuff(BoostTypes.Speed, unitParams.Id, DefaultBoostValue));

            Fuel = Bonuses.ApplyBonusTo(unitParams.Fuel, BoostTypes.FuelCapacity, unitParams.Id);
            // The fuel delta is negated, so a buff value of 0.1 is shown as -10.
            FuelBoost = -ConvertBoostValueToDelta(Buffs.NGetBuff(BoostTypes.FuelCapacity, unitParams.Id, DefaultBoostValue));

            Hp = Bonuses.ApplyBonusTo(unitParams.Hp, BoostTypes.HpBoost, unitParams.Id);
            HpBoost = ConvertBoostValueToDelta(Buffs.NGetBuff(BoostTypes.HpBoost, unitParams.Id, DefaultBoostValue));

            // Units take no bonus and no buff, so their boost is fixed at 0.
            Units = unitParams.Units;
            UnitsBoost = 0;

            Capacity = Bonuses.ApplyBonusTo(unitParams.Capacity, BoostTypes.Cargo, unitParams.Id);
            // The capacity boost reads the Cargo buff, matching the Cargo bonus used for the
            // capacity value itself.
            CapacityBoost = ConvertBoostValueToDelta(Buffs.NGetBuff(BoostTypes.Cargo, unitParams.Id, DefaultBoostValue));
        }

        /// <summary>
        /// Turns a decimal buff into a percentage: 0.25 becomes (0.25 - 0) * 100 = 25. If NGetBuff
        /// hands back DefaultBoostValue, the result is 0.
        /// </summary>
        private float ConvertBoostValueToDelta(decimal boostValue)
        {
            return (float)((boostValue - DefaultBoostValue) * 100);
        }


        private void InvalidateData()
        {
            RefreshData();
            // Subscribers are notified only after the fields are refreshed, so their handlers see
            // the new values.
            OnDataInvalidated.NullCheckInvoke();
        }

        private void ResearchCompleted(Research research)
        {
            InvalidateData();
        }

        private void BuildingFirstLevelCompleted(User user, UserPlanet userPlanet, Construction building)
        {
            InvalidateData();
        }

        private void BuffDone(Buff buff)
        {
            InvalidateData();
        }
    }
}
