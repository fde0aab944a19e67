/*
 * Handles teleport notices on the client by moving a planet inside the shared UserGalaxy. For the
 * user's own base, the source is the home planet and the target must exist and be colonizable; for
 * a foreign base, only the source must exist. In both cases the new planet state is a copy of the
 * source planet's dynamic info with the target id and the current shared time. base.Apply runs
 * only after that copy succeeds, and TeleportBase then resets the source and adds the target.
 * Subclasses can override the target lookup and the not-found hooks.
 */
using System;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Modules.NoticeSystem.Handlers;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Transferable.GalaxyLogic;
using SA.Shared.Logic.Transferable.Notices;

namespace SA.Shared.Client.NoticeSystem
{
    public abstract class ClientGalaxyNoticeHandler : GalaxyNoticeHandler
    {
        private readonly UserGalaxy _userGalaxy;
        
        public ClientGalaxyNoticeHandler(User user, UserGalaxy userGalaxy) : base(user) 
        {
            if (userGalaxy == null)
            {
                throw new ArgumentNullException("userGalaxy");
            }
            
            _userGalaxy = userGalaxy;
        }

        public override void Apply(BaseTeleportedNotice notice)
        {
            var source = User.HomePlanetId;
            // HomePlanetId is read once here, before base.Apply runs, and that same value is later
            // passed to TeleportBase as the planet to reset.
            var planetDynamicInfo = ProcessTeleport(source, notice.NewLocation);
            // A null result means a lookup failed and was already reported through
            // OnSourceNotFound or OnTargetNotFound. The notice is then dropped without calling
            // base.Apply or touching the galaxy.
            if (planetDynamicInfo == null)
            {
                return;
            }

            base.Apply(notice);
            _userGalaxy.TeleportBase(source, planetDynamicInfo);
        }

        public override void Apply(ForeignTeleportNotice notice)
        {
            var info = ProcessForeignTeleport(notice.PreviousLocation, notice.NewLocation);
            if (info == null)
            {
                return;
            }

            base.Apply(notice);
            _userGalaxy.TeleportBase(notice.PreviousLocation, info);
        }
        
        /// <summary>
        /// Unlike ProcessTeleport, the target is neither looked up nor checked. A missing source
        /// returns null with no log and no hook call.
        /// </summary>
        PlanetInfoDynamic ProcessForeignTeleport(PlanetId source, PlanetId target)
        {
            var sourceEntity = _userGalaxy.GetEntity(source) as GalaxyPlanet;
            if (sourceEntity == null)
            {
                return null;
            }

            var nowTime = SharedTime.Instance.Now;

            var planetDynamicInfo = sourceEntity.ToPlanetDynamicInfo();
            planetDynamicInfo.PlanetId = target;
            planetDynamicInfo.TimeStamp = nowTime;

            return planetDynamicInfo;
        }

        PlanetInfoDynamic ProcessTeleport(PlanetId source, PlanetId target)
        {
            var sourceEntity = _userGalaxy.GetEntity(source) as GalaxyPlanet;
            if (sourceEntity == null)
            {
                OnSourceNotFound(source);
                return null;
            }

            var targetEntity = GetTargetPlanet(target);
            if (targetEntity == null)
            {
                OnTargetNotFound(target);
                return null;
            }

            var nowTime = SharedTime.Instance.Now;

            var planetDynamicInfo = sourceEntity.ToPlanetDynamicInfo();
            planetDynamicInfo.PlanetId = target;
            planetDynamicInfo.TimeStamp = nowTime;

            return planetDynamicInfo;
        }

        /// <summary>
        /// Returns null both when no entity sits at the id and when it cannot be colonized, but
        /// logs only the second case. A null from here also makes ProcessTeleport call
        /// OnTargetNotFound.
        /// </summary>
        protected virtual GalaxyEntity GetTargetPlanet(PlanetId id)
        {
            var entity = _userGalaxy.GetEntity(id);
            if (entity == null)
            {
                return null;
            }

            if (!entity.CanBeColonized)
            {
                SharedLogs.Instance.LogError(string.Format("Can't teleport to {0}", entity.Id));
                return null;
            }

            return entity;
        }

        protected virtual void OnSourceNotFound(PlanetId sourceId)
        {
            SharedLogs.Instance.LogError(string.Format("Can't find source planet {0} for teleport", sourceId));
        }

        protected virtual void OnTargetNotFound(PlanetId targetId)
        {
            SharedLogs.Instance.LogError(string.Format("Can't find target planet {0} for teleport", targetId));
        }
    }
}
