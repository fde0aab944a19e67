/*
 * Converts a VoidResult to and from a one-element MessagePack array whose only element is its
 * Error. The resolver's ErrorContainer formatter writes that Error as a nested three-element
 * array. Like that formatter, this one has no nil form in either direction: Serialize has no null
 * check and Deserialize throws on nil.
 */
using MessagePack;
using System;
using SA.Shared.Logic.Commands.Results;

namespace MessagePack.Formatters.SA.Shared.Logic.Commands.Results {
    using System;
    using MessagePack;


    public sealed class VoidResultFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Commands.Results.VoidResult> {
        
        public VoidResultFormatter() {
        }
        
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Commands.Results.VoidResult value,
            MessagePack.IFormatterResolver formatterResolver) {
            int startOffset = offset;
            // A written VoidResult is a 1-byte outer header followed by the whole inner
            // ErrorContainer array.
            offset += MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Results.ErrorContainer>().Serialize(ref bytes, offset, value.Error, formatterResolver);
            return offset - startOffset;
        }
        
        public global::SA.Shared.Logic.Commands.Results.VoidResult Deserialize(byte[] bytes, int
            offset, MessagePack.IFormatterResolver formatterResolver, out int readSize) {
            if (MessagePack.MessagePackBinary.IsNil(bytes, offset)) {
                // A nil cannot become a struct result, so this throws instead of returning null.
                throw new InvalidOperationException("typecode is null, struct not supported");
            }
            int startOffset = offset;
            int length = MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            // If the outer array is empty, Error keeps default(ErrorContainer).
            global::SA.Shared.Logic.Commands.Results.ErrorContainer __Error__ = default(global::SA.Shared.Logic.Commands.Results.ErrorContainer);
            
            for (int i = 0; i < length; i++) {
                var key = i;
                switch (key) {
                    case 0:
                        // The nested Deserialize reports a readSize that covers its entire inner
                        // array, so the offset lands just after it. A nil in this slot throws from
                        // the ErrorContainer formatter.
                        __Error__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Results.ErrorContainer>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }
            
            readSize = offset - startOffset;
            global::SA.Shared.Logic.Commands.Results.VoidResult result = new global::SA.Shared.Logic.Commands.Results.VoidResult();
            result.Error = __Error__;
            return result;
        }
    }
    
}
