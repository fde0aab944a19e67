#region

using System.Collections.Generic;
using MessagePack;

#endregion

namespace SA.Shared.Logic.Storable.UserLogic
{
    /// <summary>
    /// Server-side visual events container
    /// </summary>
    [MessagePackObject]
    public sealed class UserVisualEventsModuleInfo
    {
        /// <summary>
        /// Visual events list is null until set; the counter starts at 0.
        /// </summary>
        public UserVisualEventsModuleInfo()
        {
        }

        /// <summary>
        /// Server-side visual event counter
        /// </summary>
        [Key(0)]
        public int LastVisualEventNumber { get; set; }

        /// <summary>
        /// Visual events queue
        /// </summary>
        [Key(1)]
        public List<BaseVisualEventInfo> VisualEvents { get; set; }
    }
}
