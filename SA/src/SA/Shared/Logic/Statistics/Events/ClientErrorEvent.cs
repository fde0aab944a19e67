/*
 * Statistics event of type visible_client_error that carries only an error type and name; unlike
 * ClientError, it has no message fields and can be created outside this assembly.
 */
using SA.Shared.Logic.Statistics.Events.Abstract;
using SA.Shared.Logic.Statistics.Events.TdEnums;

namespace SA.Shared.Logic.Statistics.Events
{
    public sealed class ClientErrorEvent : GameEvent
    {
        public ClientErrorEvent()
        {
        }

        public override string type => "visible_client_error";

        public ErrorType ErrorType { get; set; }
        public ErrorName ErrorName { get; set; }

        public override void Sanitize()
        {
            base.Sanitize();
            ErrorType = null;
            ErrorName = null;
        }
    }
}
