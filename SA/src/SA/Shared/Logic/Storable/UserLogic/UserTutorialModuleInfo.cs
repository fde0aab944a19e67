/*
 * Per-user tutorial progress: a passed flag, lists of completed and ready-to-launch sequence ids,
 * and a bookmark.
 */
#region

using System.Collections.Generic;
using MessagePack;
using SA.Shared.Logic.Storable.Tutorial;

#endregion

namespace SA.Shared.Logic.Storable.UserLogic
{
    [MessagePackObject]
    public sealed class UserTutorialModuleInfo
    {
        public UserTutorialModuleInfo()
        {
        }

        #region Properties

        /// <summary>
        /// Was the tutorial passed flag
        /// </summary>
        [Key(0)]
        public bool PassedTutorial { get; set; }

        /// <summary>
        /// Both lists default to null because the constructor sets nothing, so readers must handle
        /// null as well as empty.
        /// </summary>
        [Key(1)]
        public List<int> CompletedTutorialSequences { get; set; }

        [Key(2)]
        public List<int> ReadyToLaunchTutorialSequences { get; set; } 

        [Key(3)]
        public TutorialBookmarkInfo TutorialBookmark { get; set; }
        #endregion
    }
}
