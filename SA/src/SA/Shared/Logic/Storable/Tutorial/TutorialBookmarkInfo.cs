/*
 * Serializable tutorial position: a sequence id, a step index within it and a long Version, stored
 * at keys 0–2.
 */
using MessagePack;

namespace SA.Shared.Logic.Storable.Tutorial {
    [MessagePackObject]
    public sealed class TutorialBookmarkInfo {
        public TutorialBookmarkInfo() { }

        [Key(0)]
        public int SequenceId {
            get;
            set;
        }

        [Key(1)]
        public int StepIndex {
            get;
            set;
        }

        [Key(2)]
        public long Version {
            get;
            set;
        }
    }
}
