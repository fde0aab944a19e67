/*
 * Reads and writes a message's type code as one byte, and pairs a type with its code so it can be
 * deconstructed in foreach loops.
 */
using DotNetty.Buffers;
using SA.Messenger.Common;
using System;
using System.Linq;

namespace SA.Network.Serialization
{
    internal static class TypeCodeExtensions
    {
        public static void WriteTypeCode(this IByteBuffer buffer, TypeCode typeCode) => buffer.WriteByte(typeCode.Index);

        /// <summary>
        /// When fewer than TypeCode.Size bytes are readable, nothing is consumed and success is
        /// false, so the caller decides how to fail.
        /// </summary>
        public static void ReadTypeCode(this IByteBuffer buffer, out TypeCode code, out bool success)
        {
            if (buffer.ReadableBytes < TypeCode.Size)
            {
                code = default(TypeCode);
                success = false;
                return;
            }

            var index = buffer.ReadByte();
            code = new TypeCode(index);
            success = true; 
        }
    }

    internal struct TypeCodeTuple
    {
        public readonly Type Type;
        public readonly TypeCode TypeCode;

        public TypeCodeTuple(Type type, TypeCode typeCode)
        {
            Type = type;
            TypeCode = typeCode;
        }

        public void Deconstruct(out Type type, out TypeCode typeCode)
        {
            type = Type;
            typeCode = TypeCode;
        }
    }
}
