/*
 * Converts four client-to-game protocol messages to and from MessagePack bytes, one formatter per
 * message type, each message carrying a single member. Every message is written as a one-element
 * array. That element is encoded by whatever formatter the resolver returns for the member's type,
 * so the exact bytes depend on the resolver passed in. Reading mirrors writing: a nil marker
 * yields null; otherwise the array header gives the element count, element 0 fills the member,
 * extra elements are skipped, and the consumed byte count comes back through readSize. The
 * formatters hold no fields, so one instance can serve any number of calls.
 */
using System;
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Protocol
{
    /// <summary>
    /// Writes a name-validation response as a one-element array holding its result, and reads it
    /// back the same way.
    /// </summary>
    public sealed class ClientToGameProtocol_ValidateNameResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Protocol.ClientToGameProtocol.ValidateNameResponse>
    {
        public ClientToGameProtocol_ValidateNameResponseFormatter()
        {
        }

        /// <summary>
        /// Returns the number of bytes written starting at offset. The array may be reallocated
        /// through the ref parameter, so callers must keep using the returned buffer rather than
        /// the one they passed in.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToGameProtocol.ValidateNameResponse value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null message is written as the single nil byte, and Deserialize turns that back
            // into null.
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // Uses MessagePack's fixed-array form, whose count (here 1) must fit in one byte, so
            // adding a second member to this layout would still fit.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // The element's encoding is delegated to the resolver; GetFormatterWithVerify fails if
            // the resolver has no formatter for the result type.
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Results.NicknameChangeResult>(formatterResolver).Serialize(ref bytes, offset, value.Result, formatterResolver);
            // Example: starting at offset 10, a one-byte header and a one-byte element leave
            // offset at 12, so 2 is returned.
            return offset - startOffset;
        }

        public global::SA.Shared.Protocol.ClientToGameProtocol.ValidateNameResponse Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // Nil is one byte long, which is why readSize is set to 1 without reading further.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The element count comes from the data rather than being assumed to be 1. This lets
            // the loop below accept shorter or longer arrays.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;


            // If the array is empty the loop never runs, and the response keeps None as its
            // result.
            var __Result__ = global::SA.Shared.Logic.Commands.Results.NicknameChangeResult.None;
            // The increment adds each element's readSize to offset, so each pass must leave
            // readSize equal to the bytes it consumed.
            for (int i = 0; i < length; i++, offset += readSize)
            {
                switch (i)
                {
                    case 0:
                        __Result__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Results.NicknameChangeResult>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        continue;
                    default:
                        // Elements past index 0 are not mapped to any member; ReadNextBlock
                        // measures one whole value so it can be stepped over.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        continue;
                }
            }

            // readSize is overwritten with the total span of the message, header included.
            // Example: offset 10, header 1 byte, element 5 bytes → 16 − 10 = 6.
            readSize = offset - startOffset;
            // The message is created only after all elements are read, then its member is assigned
            // from the local.
            var ____result = new global::SA.Shared.Protocol.ClientToGameProtocol.ValidateNameResponse();
            ____result.Result = __Result__;
            return ____result;
        }
    }

    /// <summary>
    /// Writes a name-validation request as a one-element array holding the proposed name, and reads
    /// it back the same way.
    /// </summary>
    public sealed class ClientToGameProtocol_ValidateNameFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Protocol.ClientToGameProtocol.ValidateName>
    {
        public ClientToGameProtocol_ValidateNameFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToGameProtocol.ValidateName value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // The string formatter from the resolver decides how NewName is encoded, including
            // when it is null.
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.String>(formatterResolver).Serialize(ref bytes, offset, value.NewName, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Protocol.ClientToGameProtocol.ValidateName Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // As with the response, the element count is read from the data and drives the loop
            // below.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;


            // An empty array leaves NewName null in the result.
            var __NewName__ = default(global::System.String);
            for (int i = 0; i < length; i++, offset += readSize)
            {
                switch (i)
                {
                    case 0:
                        __NewName__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.String>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        continue;
                    default:
                        // Any extra elements are skipped so that they do not shift the reading of
                        // the ones that follow.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        continue;
                }
            }

            // The total consumed bytes replace the last element's size before returning.
            readSize = offset - startOffset;
            var ____result = new global::SA.Shared.Protocol.ClientToGameProtocol.ValidateName();
            ____result.NewName = __NewName__;
            return ____result;
        }
    }

    /// <summary>
    /// Writes a solar-loading request as a one-element array holding a chunk identifier of the
    /// planet-id type, and reads it back.
    /// </summary>
    public sealed class ClientToGameProtocol_LoadSolarsFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Protocol.ClientToGameProtocol.LoadSolars>
    {
        public ClientToGameProtocol_LoadSolarsFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToGameProtocol.LoadSolars value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // ChunkId is encoded with the resolver's formatter for PlanetId, the same one used for
            // GetPlanetInfoCommand.
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>(formatterResolver).Serialize(ref bytes, offset, value.ChunkId, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Protocol.ClientToGameProtocol.LoadSolars Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;


            // With no elements present, ChunkId takes the default value of PlanetId.
            var __ChunkId__ = default(global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId);
            for (int i = 0; i < length; i++, offset += readSize)
            {
                switch (i)
                {
                    case 0:
                        __ChunkId__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        continue;
                    default:
                        // Unmapped trailing elements are skipped so the returned readSize still
                        // covers the whole array.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        continue;
                }
            }

            readSize = offset - startOffset;
            var ____result = new global::SA.Shared.Protocol.ClientToGameProtocol.LoadSolars();
            ____result.ChunkId = __ChunkId__;
            return ____result;
        }
    }

    /// <summary>
    /// Writes a planet-info request as a one-element array holding the planet identifier, and reads
    /// it back.
    /// </summary>
    public sealed class ClientToGameProtocol_GetPlanetInfoCommandFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Protocol.ClientToGameProtocol.GetPlanetInfoCommand>
    {
        public ClientToGameProtocol_GetPlanetInfoCommandFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToGameProtocol.GetPlanetInfoCommand value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // The identifier is the array's only element; its byte size is whatever the PlanetId
            // formatter writes.
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>(formatterResolver).Serialize(ref bytes, offset, value.PlanetId, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Protocol.ClientToGameProtocol.GetPlanetInfoCommand Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The header is read before the loop, and its size is added to offset so that element
            // 0 starts right after it.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;


            // An empty array yields a command whose PlanetId is the type's default.
            var __PlanetId__ = default(global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId);
            for (int i = 0; i < length; i++, offset += readSize)
            {
                switch (i)
                {
                    case 0:
                        __PlanetId__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        continue;
                    default:
                        // Extra elements are measured and stepped over rather than rejected.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        continue;
                }
            }

            // Reports the span from the array header to the end of the last element.
            readSize = offset - startOffset;
            var ____result = new global::SA.Shared.Protocol.ClientToGameProtocol.GetPlanetInfoCommand();
            ____result.PlanetId = __PlanetId__;
            return ____result;
        }
    }
}
