/*
 * Base for events shown to the user: each one carries a fixed numeric id and converts itself to a
 * stored info record.
 */
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.VisualEvents
{
    public abstract class BaseVisualEvent
    {
        public readonly int EventId;

        protected BaseVisualEvent(int eventId)
        {
            EventId = eventId;
        }

        public abstract BaseVisualEventInfo ToInfo();
    }
}
