/*
 * Converts an ErrorContainer to and from a three-element MessagePack array holding ResultCode,
 * ErrorCode and Message, in that order. The two codes and the string go through formatters fetched
 * from the resolver, and GetFormatterWithVerify throws if the resolver has none for a type. Unlike
 * the formatters beside it, this one never writes nil and refuses to read one: it handles the type
 * as a struct, as its exception message says. VoidResultFormatter nests this array as its only
 * element.
 */
using MessagePack;
using System;
using SA.Shared.Logic.Commands.Results;

namespace MessagePack.Formatters.SA.Shared.Logic.Commands.Results {
    using System;
    using MessagePack;


    public sealed class ErrorContainerFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Commands.Results.ErrorContainer> {
        
        public ErrorContainerFormatter() {
        }
        
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Commands.Results.ErrorContainer value,
            MessagePack.IFormatterResolver formatterResolver) {
            // There is no null branch here, because the value is handled as a struct and is read
            // directly.
            int startOffset = offset;
            offset += MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Results.ResultCode>().Serialize(ref bytes, offset, value.ResultCode, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Results.ErrorCode>().Serialize(ref bytes, offset, value.ErrorCode, formatterResolver);
            // The string formatter writes nil for a null Message, so the array still has three
            // elements.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Message, formatterResolver)
            ;
            return offset - startOffset;
        }
        
        public global::SA.Shared.Logic.Commands.Results.ErrorContainer Deserialize(byte[] bytes, int
            offset, MessagePack.IFormatterResolver formatterResolver, out int readSize) {
            if (MessagePack.MessagePackBinary.IsNil(bytes, offset)) {
                // A nil cannot become a struct result, so this throws instead of returning.
                // readSize is left unset because the method exits through the exception.
                throw new InvalidOperationException("typecode is null, struct not supported");
            }
            int startOffset = offset;
            int length = MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            // These starting values stay in place for any index the stream lacks. Example: an
            // array of length 1 yields the ResultCode that was read, ErrorCode.None and a null
            // Message.
            global::SA.Shared.Logic.Commands.Results.ResultCode __ResultCode__ = global::SA.Shared.Logic.Commands.Results.ResultCode.UnInited;
            global::SA.Shared.Logic.Commands.Results.ErrorCode __ErrorCode__ = global::SA.Shared.Logic.Commands.Results.ErrorCode.None;
            string __Message__ = default(string);
            
            for (int i = 0; i < length; i++) {
                var key = i;
                switch (key) {
                    case 0:
                        __ResultCode__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Results.ResultCode>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __ErrorCode__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Results.ErrorCode>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __Message__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    // Indexes from 3 upward are skipped, so a longer array from a writer with more
                    // fields still decodes.
                    default:
                        readSize = MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }
            
            readSize = offset - startOffset;
            global::SA.Shared.Logic.Commands.Results.ErrorContainer result = new global::SA.Shared.Logic.Commands.Results.ErrorContainer();
            result.ResultCode = __ResultCode__;
            result.ErrorCode = __ErrorCode__;
            result.Message = __Message__;
            return result;
        }
    }
    
}
