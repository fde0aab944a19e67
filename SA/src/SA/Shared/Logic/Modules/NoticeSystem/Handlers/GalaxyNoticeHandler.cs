/*
 * Handles a user's galaxy notices. A teleport of the user's base first moves the planet to the new
 * location and then tries to apply the teleport item from the user's inventory. Foreign teleport,
 * destroyed-planet and destroyed-NPC notices do nothing here; the two destroyed notices go to
 * protected virtual OnApply hooks, which subclasses can override.
 */
using SA.Shared.Logic.Modules.NoticeSystem.Handlers.Abstract;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Transferable.Notices;

namespace SA.Shared.Logic.Modules.NoticeSystem.Handlers
{
    public class GalaxyNoticeHandler :
        UserNoticeHandler,
        INoticeHandlerT<ForeignTeleportNotice>,
        INoticeHandlerT<BaseTeleportedNotice>,
        INoticeHandlerT<NpcDestroyedNotice>,
        INoticeHandlerT<PlanetDestroyedNotice>
    {
        public GalaxyNoticeHandler(User user) : base(user)
        {
        }

        public virtual void Apply(BaseTeleportedNotice notice)
        {
            User.Planets.Planet.OnTeleport(notice.NewLocation);
            User.Inventory.TryApplyItem(ItemParams.UniqueItem.Teleport);
        }

        public virtual void Apply(ForeignTeleportNotice notice)
        {
        }

        public void Apply(NpcDestroyedNotice notice)
        {
            OnApply(notice);
        }

        public void Apply(PlanetDestroyedNotice notice)
        {
            OnApply(notice);
        }

        protected virtual void OnApply(PlanetDestroyedNotice report)
        {
        }

        protected virtual void OnApply(NpcDestroyedNotice report)
        {
        }
    }
}
