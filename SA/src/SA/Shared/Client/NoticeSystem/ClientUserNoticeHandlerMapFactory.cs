/*
 * Builds the client's notice handlers by overriding the base factory's creation hooks. Mission,
 * corporation and galaxy handlers are always client versions built from dependencies held here.
 * The warning, league, daily event, promo and username handlers come from an optional injected
 * factory and fall back to the base implementation when that factory is null. The UserGalaxy given
 * to the constructor is passed into every galaxy handler, so teleport notices update that one
 * galaxy instance.
 */
using System;
using SA.Shared.Client.Corporations;
using SA.Shared.Logic.Modules.NoticeSystem;
using SA.Shared.Logic.Modules.NoticeSystem.Handlers;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Reports;

namespace SA.Shared.Client.NoticeSystem
{
    public sealed class ClientUserNoticeHandlerMapFactory : UserNoticeHandlerMapFactory
    {
        private readonly ICorporationInfoProvider _corporationInfoProvider;
        /// <summary>
        /// Each optional Func maps a user to a handler; null means the base factory's handler is
        /// used instead.
        /// </summary>
        private readonly Func<User, WarningReportHandler> _warningReportHandlerFactory;
        private readonly Func<User, LeagueChangedReportHandler> _leagueChangedReportHandlerFactory;
        private readonly Func<User, DailyEventReportHandler> _dailyEventReportHandlerFactory;
        private readonly Func<User, UserGalaxy, ClientGalaxyNoticeHandler> _galaxyReportHandlerFactory;
        private readonly Func<User, PromoNoticeHandler> _promoNoticeHandlerFactory;
        private readonly Func<User, UsernameNoticeHandler> _usernameNoticeHandlerFactory;
        private readonly ClientNpcRemover _npcRemover;
        private readonly UserGalaxy _userGalaxy;

        /// <summary>
        /// The first four arguments are required and throw ArgumentNullException when null. The
        /// five trailing factories are optional and may be left null to keep the base factory's
        /// default handlers.
        /// </summary>
        public ClientUserNoticeHandlerMapFactory(
            ICorporationInfoProvider corporationInfoProvider,
            ClientNpcRemover npcRemover,
            UserGalaxy userGalaxy,
            Func<User, UserGalaxy, ClientGalaxyNoticeHandler> galaxyReportHandlerFactory,
            Func<User, WarningReportHandler> warningReportHandlerFactory = null,
            Func<User, LeagueChangedReportHandler> leagueChangedReportHandlerFactory = null,
            Func<User, DailyEventReportHandler> dailyEventReportHandlerFactory = null,
            Func<User, PromoNoticeHandler> promoNoticeHandlerFactory = null,
            Func<User, UsernameNoticeHandler> usernameNoticeHandlerFactory = null)
        {
            if (corporationInfoProvider == null)
            {
                throw new ArgumentNullException("corporationInfoProvider");
            }

            if (npcRemover == null)
            {
                throw new ArgumentNullException("npcRemover");
            }

            if (userGalaxy == null)
            {
                throw new ArgumentNullException("userGalaxy");
            }

            if (galaxyReportHandlerFactory == null)
            {
                throw new ArgumentNullException("galaxyReportHandlerFactory");
            }

            _corporationInfoProvider = corporationInfoProvider;
            _warningReportHandlerFactory = warningReportHandlerFactory;
            _npcRemover = npcRemover;
            _userGalaxy = userGalaxy;
            _leagueChangedReportHandlerFactory = leagueChangedReportHandlerFactory;
            _galaxyReportHandlerFactory = galaxyReportHandlerFactory;
            _dailyEventReportHandlerFactory = dailyEventReportHandlerFactory;
            _promoNoticeHandlerFactory = promoNoticeHandlerFactory;
            _usernameNoticeHandlerFactory = usernameNoticeHandlerFactory;
        }

        protected override MissionReportHandler CreateMissionReportHandler(User user)
        {
            // ClientNpcRemover is handed over as the INpcRemover, so NPC stations destroyed in
            // attack reports go to the remover given to this factory.
            return new ClientMissionReportHandler(user, _npcRemover);
        }

        protected override CorporationNoticeHandler CreateCorporationNoticeHandler(User user)
        {
            return new ClientCorporationNoticeHandler(user, _corporationInfoProvider);
        }

        /// <summary>
        /// A null injected factory selects the base handler. The overrides below write this check
        /// with the branches in either order, with the same effect.
        /// </summary>
        protected override PromoNoticeHandler CreatePromoNoticeHandler(User user)
        {
            return _promoNoticeHandlerFactory == null ?
                base.CreatePromoNoticeHandler(user) :
                _promoNoticeHandlerFactory(user);
        }

        protected override UsernameNoticeHandler CreateUsernameNoticeHandler(User user)
        {
            return _usernameNoticeHandlerFactory == null ?
                base.CreateUsernameNoticeHandler(user) :
                _usernameNoticeHandlerFactory(user);
        }

        protected override WarningReportHandler CreateWarningReportHandler(User user)
        {
            return _warningReportHandlerFactory != null ?
                _warningReportHandlerFactory(user) :
                base.CreateWarningReportHandler(user);
        }

        protected override LeagueChangedReportHandler CreateLeagueChangedReportHandler(User user)
        {
            return _leagueChangedReportHandlerFactory != null ?
                _leagueChangedReportHandlerFactory(user) :
                base.CreateLeagueChangedReportHandler(user);
        }

        /// <summary>
        /// There is no fallback here because the galaxy factory was required at construction. Each
        /// call receives the user together with the shared _userGalaxy.
        /// </summary>
        protected override GalaxyNoticeHandler CreateGalaxyNoticeHandler(User user)
        {
            return _galaxyReportHandlerFactory(user, _userGalaxy);
        }

        protected override DailyEventReportHandler CreateDailyEventReportHandler(User user)
        {
            var handler = _dailyEventReportHandlerFactory != null ?
                _dailyEventReportHandlerFactory(user) :
                base.CreateDailyEventReportHandler(user);
            
            return handler;
        }
    }
}
