#region

using System;
using MessagePack;

#endregion

namespace SA.Shared.Logic.Storable.UserLogic
{
    /// <summary>
    /// Has no MessagePackObject attribute; keys 0 to 3 are taken here, so derived process types
    /// must number their own members from 4.
    /// </summary>
    public abstract class TimelineProcessInfoBase
    {
        /// <summary>
        /// Protected, so only derived process types can be built.
        /// </summary>
        protected TimelineProcessInfoBase()
        {
        }

        /// <summary>
        /// Determines whether timeline stage process has started
        /// </summary>
        [Key(0)]
        public bool IsStarted { get; set; }

        /// <summary>
        /// Gets or sets the time of the process start
        /// </summary>
        [Key(1)]
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Gets or sets the time of the process finish
        /// </summary>
        [Key(2)]
        public DateTime StopTime { get; set; }

        /// <summary>
        /// Gets or sets the name of the timeline stage on completion of which entity become complete
        /// </summary>
        [Key(3)]
        public string Name { get; set; }
    }
}
