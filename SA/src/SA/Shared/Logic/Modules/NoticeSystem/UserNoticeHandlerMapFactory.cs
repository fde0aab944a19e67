/*
 * Turns one User into a dictionary that maps each notice or report type to a delegate returning
 * the handler for it. CreateMap first asks the protected Create methods for handlers bound to that
 * user. It then pairs each notice type with one of those handlers through the generic Handler
 * helper, and finally keys the resulting wrappers by notice type. Every Create method except the
 * mission report one has a default that just constructs the handler, so a derived factory must
 * supply that handler and may swap any other. Because handlers receive the user when they are
 * constructed, a map serves only the user it was built for.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Shared.Logic.Modules.NoticeSystem.Handlers;
using SA.Shared.Logic.Modules.NoticeSystem.Handlers.Abstract;
using SA.Shared.Logic.Modules.NoticeSystem.Handlers.Helpers;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Reports;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.Reports.Corporations;
using SA.Shared.Logic.Storable.Reports.Flight;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.Reports.Flight.Espionage;
using SA.Shared.Logic.Storable.Reports.Flight.Transport;
using SA.Shared.Logic.Storable.Reports.Flight.Warning;
using SA.Shared.Logic.Storable.Reports.Leagues;
using SA.Shared.Logic.Transferable.Notices;
using SA.Shared.Logic.Transferable.Notices.Abstract;
using SA.Shared.Logic.Transferable.Notices.Corporations;

namespace SA.Shared.Logic.Modules.NoticeSystem
{
    /// <summary>
    /// Builds, per user, the map from notice type to handler; subclasses can replace any handler
    /// through the Create methods.
    /// </summary>
    public abstract class UserNoticeHandlerMapFactory
    {
        /// <summary>
        /// Default handler for the twelve corporation notice and report types registered in
        /// CreateMap; an override must return a CorporationNoticeHandler or a subclass of it.
        /// </summary>
        protected virtual CorporationNoticeHandler CreateCorporationNoticeHandler(User user)
        {
            return new CorporationNoticeHandler(user);
        }

        /// <summary>
        /// Abstract because no default mission report handler exists here, so every concrete
        /// factory must supply one.
        /// </summary>
        protected abstract MissionReportHandler CreateMissionReportHandler(User user);

        /// <summary>
        /// One instance serves both WarningReport and WarningCanceledReport.
        /// </summary>
        protected virtual WarningReportHandler CreateWarningReportHandler(User user)
        {
            return new WarningReportHandler(user);
        }

        /// <summary>
        /// Shared by the user league change report and the corporation league change report.
        /// </summary>
        protected virtual LeagueChangedReportHandler CreateLeagueChangedReportHandler(User user)
        {
            return new LeagueChangedReportHandler(user);
        }
        
        /// <summary>
        /// Serves the promo bought and promos updated notices.
        /// </summary>
        protected virtual PromoNoticeHandler CreatePromoNoticeHandler(User user)
        {
            return new PromoNoticeHandler(user);
        }

        /// <summary>
        /// One instance covers all four daily event types: started, place changed, milestone
        /// reached and finished.
        /// </summary>
        protected virtual DailyEventReportHandler CreateDailyEventReportHandler(User user)
        {
            return new DailyEventReportHandler(user);
        }
        
        /// <summary>
        /// Unlike the others, this one is called inline while the handler array is built, after
        /// every handler above is made, and it serves only TriggerableRewardReceivedNotice.
        /// </summary>
        protected virtual TriggerableRewardNoticeHandler CreateTriggerableRewardNoticeHandler(User user)
        {
            return new TriggerableRewardNoticeHandler(user);
        }

        /// <summary>
        /// Shared by two teleport notices and two destruction notices, which sit apart in the
        /// array.
        /// </summary>
        protected virtual GalaxyNoticeHandler CreateGalaxyNoticeHandler(User user)
        {
            return new GalaxyNoticeHandler(user);
        }
        
        /// <summary>
        /// Serves the two nickname notices; the default handler acts only on the token notice.
        /// </summary>
        protected virtual UsernameNoticeHandler CreateUsernameNoticeHandler(User user)
        {
            return new UsernameNoticeHandler(user);
        }
        
        /// <summary>
        /// Each handler is created once per call and shared by all of its notice types, so state
        /// kept in a handler is common to those types.
        /// </summary>
        public Dictionary<Type, Func<INoticeHandler>> CreateMap(User user)
        {
            // Each Create method runs once here, in this fixed order, before any registration; the
            // triggerable reward handler is the one exception and is made inside the array below.
            var corporationNoticeHandler = CreateCorporationNoticeHandler(user);
            // Comes from the subclass, since this factory has no default; it covers the seven
            // battle, espionage, transport and mission-impossible reports.
            var missionReportHandler = CreateMissionReportHandler(user);
            var warningReportHandler = CreateWarningReportHandler(user);
            var leagueChangedReportHandler = CreateLeagueChangedReportHandler(user);
            var dailyEventReportHandler = CreateDailyEventReportHandler(user);
            var galaxyNoticeHandler = CreateGalaxyNoticeHandler(user);
            var promoNoticeHandler = CreatePromoNoticeHandler(user);
            // All eight handlers above exist before the array so that each can be passed to
            // several Handler calls.
            var usernameNoticeHandler = CreateUsernameNoticeHandler(user);

            // ToDictionary throws on a duplicate key, so listing the same notice type twice breaks
            // map creation for every user.
            var handlers = new GenericNoticeWrapper[]
            {
                Handler<CorporationJoinedReport>(corporationNoticeHandler),
                Handler<MemberEditedCorporationNotice>(corporationNoticeHandler),
                Handler<CorporationLeaderChangedReport>(corporationNoticeHandler),
                Handler<RemovedFromCorporationReport>(corporationNoticeHandler),
                Handler<CorporationRequestRefusedReport>(corporationNoticeHandler),
                Handler<MemberJoinedTheCorporationNotice>(corporationNoticeHandler),
                Handler<MemberLeftTheCorporationNotice>(corporationNoticeHandler),
                Handler<CorporationEfficiencyEarnedNotice>(corporationNoticeHandler),
                Handler<CorporationRequestCanceledNotice>(corporationNoticeHandler),
                Handler<CorporationSalaryReceivedNotice>(corporationNoticeHandler),
                Handler<CorporationNewsAddedNotice>(corporationNoticeHandler),
                Handler<CorporationAssetsUpdatedNotice>(corporationNoticeHandler),
                    
                Handler<BattleResult>(missionReportHandler),
                Handler<BattleReport>(missionReportHandler),
                Handler<EspionageReport>(missionReportHandler),
                Handler<FleetEspionageReport>(missionReportHandler),
                Handler<DefenderEspionageReport>(missionReportHandler),
                Handler<TransportReport>(missionReportHandler),
                Handler<MissionImpossibleReport>(missionReportHandler),
                    
                Handler<WarningReport>(warningReportHandler),
                Handler<WarningCanceledReport>(warningReportHandler),
                    
                Handler<UserLeagueChangedReport>(leagueChangedReportHandler),
                Handler<CorporationLeagueChangedReport>(leagueChangedReportHandler),
                    
                Handler<DailyEventFinishedReport>(dailyEventReportHandler),
                Handler<DailyEventStartedNotice>(dailyEventReportHandler),
                Handler<MilestoneReachedReport>(dailyEventReportHandler),
                Handler<DailyEventPlaceChangedNotice>(dailyEventReportHandler),
                
                Handler<BaseTeleportedNotice>(galaxyNoticeHandler),
                Handler<ForeignTeleportNotice>(galaxyNoticeHandler),

                Handler<TriggerableRewardReceivedNotice>(CreateTriggerableRewardNoticeHandler(user)),

                Handler<NpcDestroyedNotice>(galaxyNoticeHandler),
                Handler<PlanetDestroyedNotice>(galaxyNoticeHandler),
                
                Handler<PromoBoughtNotice>(promoNoticeHandler),
                Handler<PromosUpdatedNotice>(promoNoticeHandler),
                
                Handler<ApplyNicknameTokenNotice>(usernameNoticeHandler),
                Handler<ChangeNicknameNotice>(usernameNoticeHandler)
            };
            // The stored delegate returns the handler already built here rather than making a new
            // one on each lookup.
            return handlers.ToDictionary(h => h.NoticeType, 
                h => (Func<INoticeHandler>) h.GetHandler);
        }

        /// <summary>
        /// The TNotice constraint makes the compiler reject a handler that cannot process that
        /// notice type.
        /// </summary>
        private static GenericNoticeWrapper Handler<TNotice>(INoticeHandlerT<TNotice> handler) 
            where TNotice : Notice
        {
            // Wrapping in the non-generic GenericNoticeWrapper lets handlers for different notice
            // types share one array; CreateMap then reads NoticeType as the key and GetHandler as
            // the delegate.
            return new GenericNoticeWrapper<TNotice>(handler);
        }
    }
}
