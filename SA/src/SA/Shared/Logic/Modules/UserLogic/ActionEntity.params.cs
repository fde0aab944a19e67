/*
 * Typed action entity that holds its parameters and a completion callback, and hands itself to
 * that callback when its timeline action finishes. The self-referencing TActionEntity parameter
 * lets the callback receive the concrete subclass type rather than the base type.
 */
using System;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Modules.Timelines;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace SA.Shared.Logic.Modules.UserLogic
{
    public abstract class ActionEntity<TActionEntity, TParams, TInfo> :
        ActionEntity<TInfo>
        where TActionEntity : ActionEntity<TActionEntity, TParams, TInfo>
        where TParams : PrerequisitesParams
        where TInfo : ActionEntityInfo
    {
        private readonly TParams _params;

        /// <summary>
        /// Not readonly because Unsubscribe clears it; once it is null, completion calls no one.
        /// </summary>
        private Action<TActionEntity> _onActionDone;

        protected ActionEntity(IUserTimelineController timelineController, PlanetId planetId, TParams @params, Action<TActionEntity> onActionDone, TimelineEntityInfo timelineEntityInfo)
            : base(timelineController, timelineEntityInfo)
        {
            if (@params == null) throw new ArgumentNullException("params");
            if (onActionDone == null) throw new ArgumentNullException("onActionDone");
            _params = @params;
            _onActionDone = onActionDone;
        }

        public TParams Params { get { return _params; } }

        public override PrerequisitesParams PrerequisitesParams { get { return _params; } }

        public void Unsubscribe()
        {
            _onActionDone = null;
        }

        protected override void ActionDone()
        {
            // Copied to a local so that an Unsubscribe running between the null check and the call
            // cannot leave a null delegate being invoked.
            var onActionDone = _onActionDone;
            if (onActionDone != null) onActionDone(this as TActionEntity);
        }
    }
}
