/*
 * Visual event marking a nickname change. Only the event id is written to the stored record.
 */
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Storable.UserLogic.VisualEventInfoDerived;

namespace SA.Shared.Logic.Modules.UserLogic.VisualEvents
{
    public class NicknameChangeVisualEvent : BaseVisualEvent
    {
        public string ItemId;
        public ItemParams.ItemType ItemType;
        public int Count;

        public NicknameChangeVisualEvent(int eventId) : base(eventId)
        {
        }

        public override BaseVisualEventInfo ToInfo()
        {
            return new NicknameChangeVisualEventInfo
            {
                Id = EventId,
            };
        }
    }
}
