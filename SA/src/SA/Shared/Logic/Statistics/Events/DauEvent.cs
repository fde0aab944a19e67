/*
 * Statistics event of type "DAU" that carries only the shared GameEvent fields and adds nothing to
 * Sanitize.
 */
using SA.Shared.Logic.Statistics.Events.Abstract;

namespace SA.Shared.Logic.Statistics.Events
{
    public class DauEvent : GameEvent
    {
        public DauEvent()
        {
        }

        public override string type => "DAU";
    }
}
