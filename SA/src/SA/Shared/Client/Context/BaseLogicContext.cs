/*
 * Holds the handlers, providers and warning channels that game logic reaches through
 * ILogicContext. Most properties have protected setters and stay null until a derived context
 * assigns them. Init fills in only the notice handler and the social network events. NoticeHandler
 * can be set only through Init.
 */
using SA.Shared.Logic.Modules.NoticeSystem.Handlers.Abstract;
using SA.Shared.Logic.Modules.UserLogic.Context;
using SA.Shared.Logic.Modules.UserLogic.Context.Events;
using SA.Shared.Logic.Modules.UserLogic.Context.Events.Corporation;

namespace SA.Shared.Client.Context
{
    public class BaseLogicContext : ILogicContext
    {
        public IMissionHandler MissionHandler { get; protected set; }
        public INoticeHandler NoticeHandler { get; private set; }
        public IRadarRangeProvider RadarRangeProvider { get; protected set; }
        public IUserWarnings UserWarnings { get; protected set; }
        public ISystemWarnings SystemWarnings { get; protected set; }
        public IUserStateChangeEvents UserStateChangeEvents { get; protected set; }
        public ILocalMapWarnings LocalMapWarnings { get; protected set; }
        public IGlobalMapWarnings GlobalMapWarnings { get; protected set; }
        public ICorporationWarnings CorporationWarnings { get; protected set; }
        public ICorporationManagementWarnings CorporationManagementWarnings { get; protected set; }
        public IAttackWarnings IncomingFlightsWarnings { get; protected set; }
        public IShopWarnings ShopWarnings { get; protected set; }
        public IBuffWarnings BuffWarnings { get; protected set; }
        public IUserStateChangeEventRaiser UserStateChangeEventRaiser { get; protected set; }
        public ICorporationWarningRaiser CorporationWarningRaiser { get; protected set; }
        public ICorporationManagementWarningRaiser CorporationManagementWarningRaiser { get; protected set; }
        public ICorporationMemberInfoProvider CorporationMemberInfoProvider { get; protected set; }
        public ISocialNetworksEvents SocialNetworksEvents { get; protected set; }
        public ISocialNetworksEventRiser SocialNetworksEventRiser { get; protected set; }

        public IUserRewarder UserRewarder { get; protected set; }
        
        /// <summary>
        /// Call this before anything reads NoticeHandler or the social network properties, because
        /// they are null until then. A second call replaces the social events object, and handlers
        /// subscribed to the old object stop hearing events raised through the new riser.
        /// </summary>
        public void Init(INoticeHandler noticeHandler)
        {
            NoticeHandler = noticeHandler;

            // One object fills both roles, so raising through SocialNetworksEventRiser reaches the
            // subscribers of SocialNetworksEvents.
            var socialNetworksEvents = new BaseSocialNetworksEvents();
            SocialNetworksEvents = socialNetworksEvents;
            SocialNetworksEventRiser = socialNetworksEvents;
        }
    }
}
