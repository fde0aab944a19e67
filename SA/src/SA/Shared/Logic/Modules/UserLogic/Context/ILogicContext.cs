/*
 * Gives shared logic one object through which to reach its services. These cover mission and
 * notice handling, radar range, corporation member lookup, rewards, and the warning and event
 * interfaces to subscribe to. User-state, corporation and social network events come as separate
 * listener and raiser interfaces, so code that listens and code that fires depend on different
 * types.
 */
using SA.Shared.Logic.Modules.NoticeSystem.Handlers.Abstract;
using SA.Shared.Logic.Modules.UserLogic.Context.Events;
using SA.Shared.Logic.Modules.UserLogic.Context.Events.Corporation;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.Reports.Flight.Espionage;
using SA.Shared.Logic.Storable.Reports.Flight.Transport;
using SA.Shared.Logic.Storable.Reports.Flight.Warning;
using SA.Shared.Logic.Transferable.GalaxyLogic;

namespace SA.Shared.Logic.Modules.UserLogic.Context {
    public interface ILogicContext {
        IMissionHandler MissionHandler { get; }
        INoticeHandler NoticeHandler { get; }
        IRadarRangeProvider RadarRangeProvider { get; }

        IUserWarnings UserWarnings { get; }
        ISystemWarnings SystemWarnings { get; }
        IUserStateChangeEvents UserStateChangeEvents { get; }
        ILocalMapWarnings LocalMapWarnings { get; }
        IGlobalMapWarnings GlobalMapWarnings { get; }
        ICorporationWarnings CorporationWarnings { get; }
        ICorporationManagementWarnings CorporationManagementWarnings { get; }
        /// <summary>
        /// Incoming-flight warnings are exposed through the IAttackWarnings type.
        /// </summary>
        IAttackWarnings IncomingFlightsWarnings { get; }
        IShopWarnings ShopWarnings { get; }
        IBuffWarnings BuffWarnings { get; }

        IUserStateChangeEventRaiser UserStateChangeEventRaiser { get; }
        ICorporationWarningRaiser CorporationWarningRaiser { get; }
        ICorporationManagementWarningRaiser CorporationManagementWarningRaiser { get; }

        ICorporationMemberInfoProvider CorporationMemberInfoProvider { get; }

        ISocialNetworksEvents SocialNetworksEvents { get; }
        ISocialNetworksEventRiser SocialNetworksEventRiser { get; }

        IUserRewarder UserRewarder { get; }
    }

    /// <summary>
    /// Direction of a corporation member's tier change; None is the default.
    /// </summary>
    public enum CorporationMemberTierChangeType {
        None,
        Increase,
        Decrease
    }
}
