/*
 * One tutorial sequence with an id, a version and its ordered steps, serialized by MessagePack;
 * ToString gives "id:version", for example "3:7".
 */
using System.Collections.Generic;
using MessagePack;

namespace SA.Shared.Logic.Modules.UserLogic.Tutorial
{
	[MessagePackObject(false)]
	public sealed class TutorialSequence
	{
		public TutorialSequence()
		{
		}

		[Key(0)]
		public int ID { get; set; }

		[Key(1)]
		public long Version { get; set; }

		[Key(2)]
		public List<TutorialStep> Steps { get; set; }

		public override string ToString()
		{
			return string.Format("{0}:{1}", ID.ToString(), Version.ToString());
		}
	}
}
