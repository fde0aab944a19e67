using System;
using System.IO;
using Comfort.Communication.Core;

namespace AdvancedBinary
{
    /// <summary>
    /// Writes any value with its type: a presence flag, the assembly-qualified type name, then the
    /// value in the same layout the RPC layer uses for its arguments. Values that hold callbacks
    /// cannot be written this way.
    /// </summary>
    public static class Binary
    {
        private static readonly SerializeCodeFactory SerializeFactory = new SerializeCodeFactory();
        private static readonly DeserializeCodeFactory DeserializeFactory = new DeserializeCodeFactory();

        public static void Serialize(BinaryWriter writer, object value)
        {
            writer.Write(value != null);
            if (value == null)
                return;
            var type = value.GetType();
            writer.Write(type.AssemblyQualifiedName);
            var serializer = SerializeFactory.CreateSerializer(type);
            if (serializer == null)
                throw new CommunicationException("Can't serialize " + type);
            serializer(writer, null, value);
        }

        public static object Deserialize(BinaryReader reader)
        {
            if (!reader.ReadBoolean())
                return null;
            var typeName = reader.ReadString();
            var type = Type.GetType(typeName, true);
            return DeserializeFactory.CreateDeserializer(type)(reader, null);
        }
    }
}
