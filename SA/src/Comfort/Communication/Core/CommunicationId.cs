/*
 * Identifies a remote object by its type's registry id plus a per-type index, written as two Int64
 * values (16 bytes, RegistryId first). A RegistryId of 0, as in None, marks the id as invalid.
 */
using System.IO;

namespace Comfort.Communication.Core
{
	public struct CommunicationId
	{
		public static readonly CommunicationId None = new CommunicationId(0, 0);

		public readonly long RegistryId;
		public readonly long Index;

		public CommunicationId(long registryId, long index)
		{
			RegistryId = registryId;
			Index = index;
		}

		public void Serialize(BinaryWriter writer)
		{
			writer.Write(RegistryId);
			writer.Write(Index);
		}
		public static CommunicationId Deserialize(BinaryReader reader)
		{
			return new CommunicationId(reader.ReadInt64(), reader.ReadInt64());
		}
		public bool Valid()
		{
			return RegistryId != 0;
		}
	}
}
