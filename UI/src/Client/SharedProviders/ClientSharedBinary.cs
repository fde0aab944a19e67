/*
 * Implements the shared binary provider by passing readers, writers and values straight to
 * AdvancedBinary.Binary, so reading and writing use the same serializer.
 */
namespace Client.SharedProviders
{
	using System.IO;
	using static SA.Common.SharedProviders.SharedBinary;

	public class ClientSharedBinary : IBinary
	{
		public object Deserialize(BinaryReader reader)
		{
			return AdvancedBinary.Binary.Deserialize(reader);
		}

		public void Serialize(BinaryWriter writer, object value)
		{
			AdvancedBinary.Binary.Serialize(writer, value);
		}
	}
}
