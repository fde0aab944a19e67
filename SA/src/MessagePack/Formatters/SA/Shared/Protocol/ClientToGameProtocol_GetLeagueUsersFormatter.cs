// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Protocol
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    public sealed class ClientToGameProtocol_GetLeagueUsersFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Protocol.ClientToGameProtocol.GetLeagueUsers>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToGameProtocol.GetLeagueUsers value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // A null message becomes one nil byte, which Deserialize maps back to null.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The count 2 lies in the 0 to 15 range that MessagePack encodes as a one-byte
            // fixarray header.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.LeagueId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Corporations.PageInfo>().Serialize(ref bytes, offset, value.Page, formatterResolver);
            // The returned length covers the header and both fields, so the caller can advance its
            // own offset past this message.
            return offset - startOffset;
        }

        public global::SA.Shared.Protocol.ClientToGameProtocol.GetLeagueUsers Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The element count comes from the payload, not from the two keys known here, so
            // shorter or longer arrays are still accepted.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __LeagueId__ = default(int);
            var __Page__ = default(global::SA.Shared.Logic.Transferable.Corporations.PageInfo);

            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __LeagueId__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Page__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Corporations.PageInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Indexes past 1 are skipped whole, so a payload with extra trailing
                        // fields still decodes, while a payload with fewer elements leaves the
                        // later fields at their defaults.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // readSize is reused for each element and is then set to the whole span read, header
            // included.
            readSize = offset - startOffset;

            // The message is created only after every element is read, which needs a parameterless
            // constructor and settable LeagueId and Page.
            var ____result = new global::SA.Shared.Protocol.ClientToGameProtocol.GetLeagueUsers();
            ____result.LeagueId = __LeagueId__;
            ____result.Page = __Page__;
            return ____result;
        }
    }
}
