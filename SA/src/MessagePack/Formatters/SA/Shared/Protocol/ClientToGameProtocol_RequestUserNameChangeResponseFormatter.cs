// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Protocol
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Encodes RequestUserNameChangeResponse as a single-element MessagePack array whose index 0
    /// holds Result, and decodes the same layout.
    /// </summary>
    public sealed class ClientToGameProtocol_RequestUserNameChangeResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Protocol.ClientToGameProtocol.RequestUserNameChangeResponse>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToGameProtocol.RequestUserNameChangeResponse value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // Returns the length of the nil marker so callers can advance uniformly.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // Declares exactly one element; adding a field means changing this count and adding a
            // case in Deserialize at the same index.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // Result's bytes come from the resolver's formatter for NicknameChangeResult, and
            // offset grows by the length it reports.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Results.NicknameChangeResult>().Serialize(ref bytes, offset, value.Result, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Protocol.ClientToGameProtocol.RequestUserNameChangeResponse Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // Nil consumes one byte and produces null.
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            // offset moves past the header so that the loop starts at the first element.
            offset += readSize;

            // An empty array leaves Result at the default of NicknameChangeResult.
            var __Result__ = default(global::SA.Shared.Logic.Commands.Results.NicknameChangeResult);

            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __Result__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Results.NicknameChangeResult>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Elements past index 0 are measured and skipped so the reported size
                        // stays correct.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // The total bytes taken since startOffset, covering the header and all elements.
            readSize = offset - startOffset;

            var ____result = new global::SA.Shared.Protocol.ClientToGameProtocol.RequestUserNameChangeResponse();
            // Result is set only after the whole array has been read.
            ____result.Result = __Result__;
            return ____result;
        }
    }
}
