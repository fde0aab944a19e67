/*
 * Extension methods give CommunicatorDefinition a binary round trip: Write puts Edition,
 * ProtocolCrc and ProtocolCheckSum on the stream, and ReadCommunicatorDefinition reads them back
 * into a new instance.
 */
using System.IO;
using Comfort.Communication.Core;

namespace Comfort.Communication
{
	internal static class CommunicatorDefinitionExtension
	{
		/// <summary>
		/// Field order must match ReadCommunicatorDefinition: string, then two Int32 values.
		/// </summary>
		public static void Write(this BinaryWriter writer, CommunicatorDefinition definition)
		{
			writer.Write(definition.Edition);
			writer.Write(definition.ProtocolCrc);
			writer.Write(definition.ProtocolCheckSum);
		}
		public static CommunicatorDefinition ReadCommunicatorDefinition(this BinaryReader reader)
		{
			// Initializer assignments run top to bottom, so the reads consume the stream in the
			// order Write used.
			return new CommunicatorDefinition 
			{ 
				Edition = reader.ReadString(), 
				ProtocolCrc = reader.ReadInt32(), 
				ProtocolCheckSum = reader.ReadInt32()
			};
		}
	}
}
