#region

using MessagePack;

#endregion

namespace SA.Shared.Logic.Storable.UserLogic
{
    /// <summary>
    /// ContactId defaults to 0 until set.
    /// </summary>
    [MessagePackObject]
    public sealed class UserMessengerModuleInfo
    {
        public UserMessengerModuleInfo()
        {
        }

        /// <summary>
        /// ContactID ïîëüçîâàòåëÿ, ÿâëÿþùåãîñÿ äåôîëòíûì ìîäåðîì äëÿ ÷àòîâ
        /// </summary>
        [Key(0)]
        public long ContactId { get; set; }
    }
}
