/*
 * Converts an ApplyToCorporationResponse to and from a MessagePack array whose single slot, index
 * 0, holds the Result value. Unlike the integer field of the request message, Result is not
 * encoded here but handed to whatever formatter the supplied resolver returns for
 * CorporationApplicationResult, so its byte layout depends on that resolver. Serialize returns the
 * bytes written at offset. Deserialize returns the bytes consumed through readSize.
 */
#pragma warning disable 219, 1591

namespace MessagePack.Formatters.SA.Shared.Protocol
{
    using MessagePack;

    
    public sealed class ClientToGameProtocol_ApplyToCorporationResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Protocol.ClientToGameProtocol.ApplyToCorporationResponse>
    {

        public ClientToGameProtocol_ApplyToCorporationResponseFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToGameProtocol.ApplyToCorporationResponse value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null response becomes one nil byte; Deserialize maps that byte back to null and
            // reports readSize 1.
            if (value == null) return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);

            var startOffset = offset;
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // GetFormatterWithVerify throws when the resolver has no formatter for
            // CorporationApplicationResult, so the same resolver must be used on both sides.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.Corporations.CorporationApplicationResult>().Serialize(ref bytes, offset, value.Result, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Protocol.ClientToGameProtocol.ApplyToCorporationResponse Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset)) { readSize = 1; return null; }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            // If the array has no slots, Result keeps this default value.
            var __Result__ = default(global::SA.Shared.Logic.Modules.World.Corporations.CorporationApplicationResult);
            
            for (int i = 0; i < length; i++, offset += readSize)
            {
                var key = i;
                
                switch (key)
                {
                    case 0:
                        // The delegated formatter sets readSize to the length of the Result it
                        // read, which the loop then adds to offset.
                        __Result__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.Corporations.CorporationApplicationResult>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Unknown trailing slots are measured and skipped, so arrays with more
                        // than one slot still decode.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
            }

            // readSize is reset from a per-slot size to the total span of header plus all slots.
            readSize = offset - startOffset;

            var ____result = new global::SA.Shared.Protocol.ClientToGameProtocol.ApplyToCorporationResponse();
            ____result.Result = __Result__;

            return ____result;
        }
    }

}

#pragma warning restore 219, 1591
