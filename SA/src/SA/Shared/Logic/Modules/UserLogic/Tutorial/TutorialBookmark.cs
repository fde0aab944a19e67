/*
 * Records where a user stands in the tutorial as a sequence id, step index and timestamp.
 * MessagePack serializes it as an array keyed by position, and it converts to and from
 * TutorialBookmarkInfo, where the timestamp is stored as Version.
 */
using MessagePack;
using SA.Shared.Logic.Storable.Tutorial;

namespace SA.Shared.Logic.Modules.UserLogic.Tutorial
{
	[MessagePackObject(false)]
	public class TutorialBookmark
	{
		public TutorialBookmark()
		{
		}

		public TutorialBookmark(int sequenceId, int stepIndex, long timestamp)
		{
			SequenceID = sequenceId;
			StepIndex = stepIndex;
			Timestamp = timestamp;
		}

		public TutorialBookmark(TutorialBookmarkInfo info)
		{
			SequenceID = info.SequenceId;
			StepIndex = info.StepIndex;
			Timestamp = info.Version;
		}

		[Key(0)]
		public int SequenceID { get; set; }


		[Key(1)]
		public int StepIndex { get; set; }

		[Key(2)]
		public long Timestamp { get; set; }

		public TutorialBookmarkInfo ToInfo()
		{
			return new TutorialBookmarkInfo()
			{
				SequenceId = SequenceID,
				StepIndex = StepIndex,
				Version = Timestamp
			};
		}
	}
}
