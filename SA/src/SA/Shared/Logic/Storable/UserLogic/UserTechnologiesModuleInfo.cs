#region

using System.Collections.Generic;
using MessagePack;

#endregion

namespace SA.Shared.Logic.Storable.UserLogic
{
    /// <summary>
    /// Module with all user technologies
    /// </summary>
    [MessagePackObject]
    public sealed class UserTechnologiesModuleInfo : ActionEntitySlotProviderInfo<ResearchInfo, ResearchSlotInfo>
    {
        /// <summary>
        /// Research slots come from the ActionEntitySlotProviderInfo base, which is expected to
        /// hold key 0; the keys here start at 1.
        /// </summary>
        public UserTechnologiesModuleInfo()
        {
        }

        /// <summary>
        /// Technologies of acquired technologies
        /// </summary>
        [Key(1)]
        public IList<TechnologyInfo> Technologies { get; set; }

        /// <summary>
        /// Index of the next research in the available technologies list
        /// </summary>
        [Key(2)]
        public ushort ResearchIndex { get; set; }
    }
}
