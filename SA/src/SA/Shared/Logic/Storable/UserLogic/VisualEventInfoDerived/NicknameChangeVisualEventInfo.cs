/*
 * Visual event with no fields of its own; only its type carries meaning.
 */
using MessagePack;

namespace SA.Shared.Logic.Storable.UserLogic.VisualEventInfoDerived
{
    [MessagePackObject]
    public sealed class NicknameChangeVisualEventInfo : BaseVisualEventInfo
    {
        public NicknameChangeVisualEventInfo()
        {
        }
    }
}
