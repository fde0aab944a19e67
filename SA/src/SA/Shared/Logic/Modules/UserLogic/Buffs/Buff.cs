/*
 * Represents an item buff that runs as a timeline on the user's timelines and applies and removes
 * side effects around it. Start runs the timeline for the item's BuffDuration seconds and
 * activates a planet shield or unlocks the premium warp slot for those buff types. For shields it
 * also schedules a second timeline that issues an early warning. When the main timeline finishes,
 * ActionDone removes the buff from the user and undoes or reports those effects, and ToInfo and
 * Load save and restore both timelines.
 */
using System;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Modules.Timelines;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Planet;

namespace SA.Shared.Logic.Modules.UserLogic.Buffs
{
	public class Buff:TimelineEntity		
    {
        #region Fields

        public readonly User User;
        /// <summary>
        /// Serializes InstantComplete calls on this buff.
        /// </summary>
        private readonly object _syncLock = new object();
        /// <summary>
        /// Set only for shield buffs with more than an hour left, and only when that timeline
        /// starts successfully.
        /// </summary>
        private Timeline<UserTimelineId> _notificationTimeline;

        #endregion

        /// <summary>
        /// Fresh buff: no saved timeline info is passed to the base, and Start runs it.
        /// </summary>
        public Buff(User user, ItemParams buffParams)
			: base(user.Timelines, null)
		{
            User = user;
            Params = buffParams;
		}
        /// <summary>
        /// Restores a saved buff, taking its parameters from GameParams by the saved item id; Load
        /// then restores the timeline state.
        /// </summary>
        public Buff(User user, BuffInfo info)
            : base(user.Timelines, info)
        {
            User = user;
            Params = GameParams.Instance.GetItem(info.Id);
        }

        #region API

        /// <summary>
        /// Параметры бонуса
        /// </summary>
        public ItemParams Params { get; protected set; }

        /// <summary>
        /// Имя таймлейна
        /// </summary>
        public override string TimelineName
        {
            get { return Params.Id; }
        }

        /// <summary>
        /// Тип завершения
        /// </summary>
        protected override TimelineCompletionType CompletionType { get { return TimelineCompletionType.LocalWaitForRemote; } }

        /// <summary>
        /// Запуск
        /// </summary>
        public void Start()
        {
            // Buffs without parameters, or with a non-positive duration, are not started and get
            // no side effects.
            if (Params == null || Params.BuffDuration <= 0)
                return;
        
            this.Start(TimeSpan.FromSeconds(Params.BuffDuration));

            switch (Params.BuffType)
            {
                case BoostTypes.PlanetShield:
                    // The shield counts as a novice shield when the item id contains the Novice
                    // enum name, and as bought otherwise. It lasts until the main timeline's stop
                    // time.
                    User.Planets.Planet.ActivateShield(Params.Id.Contains(PlanetShieldType.Novice.ToString()) ? PlanetShieldType.Novice : PlanetShieldType.Bought, Timeline.StopTime);
                    break;
                case BoostTypes.TwcPremiumSlot:
                    User.Warp.PremiumSlotUnlocked();
                    break;
            }

            AddNotificationTimeline(null);
        }

        /// <summary>
        /// Загрузить из info
        /// </summary>
        /// <param name="info">BuffInfo</param>
        public void Load(BuffInfo info)
        {
            this.Load(info.TimelineProcess);
            AddNotificationTimeline(info);
        }

        private void AddNotificationTimeline(BuffInfo info)
        {
            if (Params.BuffType != BoostTypes.PlanetShield)
                return;
            // The warning fires one hour before the end: an 8-hour shield gets a 7-hour
            // notification timeline, and a shield with an hour or less left gets none.
            var cutTime = Timeline.RemainingTime.Add(-TimeSpan.FromHours(1));
            if (cutTime.TotalSeconds <= 0)
                return;

            // On load, the saved timeline id is reused so the restored notification matches the
            // stored one; a fresh start passes no id.
            var result = info != null && info.NotificationTimelineId.HasValue
                ? User.Timelines.StartTimelineProcess(cutTime, OnAlmostDone, info.NotificationTimelineId.Value, TimelineCompletionType.Local, "BuffNotification")
                : User.Timelines.StartTimelineProcess(cutTime, OnAlmostDone, TimelineCompletionType.Local, "BuffNotification");
            if (result.Success)
                _notificationTimeline = result.Data.Timeline;
        }

        public override void InstantComplete()
        {
            lock (_syncLock)
            {
                base.InstantComplete();
                // The notification timeline is completed too, but only when it was started.
                if (_notificationTimeline.IsInited)
                {
                    TimelineController.InstantCompleteTimelineProcess(_notificationTimeline.Id.TimelineId);
                }
            }
        }

        #endregion

        #region Save

        /// <summary>
        /// Сформировать BuffInfo
        /// </summary>
        public virtual BuffInfo ToInfo()
        {
            // Saves the item id and the notification timeline id, or null when there is none;
            // SetTimelineEntityInfo adds the main timeline state.
            var info = new NormalBuffInfo
            {
                Id = Params.Id,
                NotificationTimelineId = _notificationTimeline.IsInited ? _notificationTimeline.Id.TimelineId : null,
            };
            this.SetTimelineEntityInfo(info);
            return info;
        }

        #endregion

        #region Utility

        /// <summary>
        /// Groups boost types into categories; any type not listed maps to Unknown.
        /// </summary>
        public BuffCategory GetBuffCategory()
        {
            switch (Params.BuffType)
            {
                case BoostTypes.Unknown: return BuffCategory.Unknown;
                case BoostTypes.ProductionTimeReduction:
                case BoostTypes.BuildingLimit:
                case BoostTypes.TechLimit:
                case BoostTypes.FleetBuildLimit:
                case BoostTypes.BuildingBonusSlot:
                case BoostTypes.DefenseProductionBonusSlot:
                case BoostTypes.FleetProductionBonusSlot:
                case BoostTypes.ResearchesBonusSlot: return BuffCategory.Development;
                case BoostTypes.MineBoostMetal:
                case BoostTypes.MineBoostPolymer:
                case BoostTypes.MineBoostAM: return BuffCategory.Resources;
                case BoostTypes.HpBoost:
                case BoostTypes.DamageBoost:
                case BoostTypes.SpeedUpUnits:
                case BoostTypes.FlightsLimit: return BuffCategory.War;
                case BoostTypes.PlanetShield: return BuffCategory.Shield;
                default: return BuffCategory.Unknown;
            }
        }

        #endregion

        #region Impl

        protected override void ActionDone()
        {
            // Removes the buff from the user's buffs and reports it as finished before undoing the
            // type-specific effect.
            User.Buffs.NRemoveBuff(this);
            User.Context.BuffWarnings.OnBuffDone(this);
            switch (Params.BuffType)
            {
                case BoostTypes.PlanetShield:
                {
                    var planet = User.Planets.Planet;
                    var galaxyPlanet = User.Galaxy.GetEntity(planet.Id) as GalaxyPlanet;
                    User.Context.GlobalMapWarnings.OnShieldDeactivated(galaxyPlanet);
                    break;
                }
                case BoostTypes.TwcPremiumSlot:
                {
                    User.Warp.PremiumSlotLocked();
                    break;
                }
            }
        }

        private void OnAlmostDone()
        {
            // Passes the remaining seconds of the main timeline, about an hour when the warning
            // fires on schedule.
            User.Context.BuffWarnings.OnBuffDone(this, (int) Timeline.RemainingTime.TotalSeconds);
        }

        #endregion
    }
}
