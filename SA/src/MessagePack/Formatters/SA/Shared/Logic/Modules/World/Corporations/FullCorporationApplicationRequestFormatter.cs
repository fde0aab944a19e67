/*
 * Converts a full corporation application request to a six-element MessagePack array and back,
 * keyed by position. The user id and corporation id come first as 32-bit integers, then the
 * application time through the resolver's DateTime formatter, then the user name, user power and
 * contact id. Deserialize reads elements by index into locals and builds the request afterwards; a
 * null request is written as nil and read back as null.
 */
#pragma warning disable 219
#pragma warning disable 168
namespace MessagePack.Formatters.SA.Shared.Logic.Modules.World.Corporations
{
    using System;
    using MessagePack;

    public sealed class FullCorporationApplicationRequestFormatter : MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.World.Corporations.FullCorporationApplicationRequest>
    {

        public FullCorporationApplicationRequestFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.World.Corporations.FullCorporationApplicationRequest value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null request is encoded as the nil marker only, and the marker's size is returned.
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            int startOffset = offset;
            // Six matches the six writes that follow; the reader loops over this stored count.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 6);
            // UserId is position 0 and CorporationId position 1, each written with the 32-bit
            // writer and read back with ReadInt32.
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.UserId);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.CorporationId);
            // The DateTime goes through the resolver, so its encoding is whatever the DateTime
            // formatter registered there produces.
            offset += formatterResolver.GetFormatterWithVerify<System.DateTime>().Serialize(ref bytes, offset, value.TimeApplied, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.UserName, formatterResolver);
            // UserPower and ContactId are positions 4 and 5 and are written as 64-bit integers.
            offset += global::MessagePack.MessagePackBinary.WriteInt64(ref bytes, offset, value.UserPower);
            offset += global::MessagePack.MessagePackBinary.WriteInt64(ref bytes, offset, value.ContactId);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Modules.World.Corporations.FullCorporationApplicationRequest Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil marker decodes to null and counts one byte, mirroring Serialize.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The stored count drives the loop, so a shorter array leaves the trailing members at
            // their defaults, for example a null UserName and zero UserPower when only three
            // elements are present.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // The locals are declared in a different order from the array positions; only the case
            // labels below decide which element fills which local.
            string __UserName__ = default(string);
            long __UserPower__ = default(long);
            long __ContactId__ = default(long);
            int __UserId__ = default(int);
            int __CorporationId__ = default(int);
            global::System.DateTime __TimeApplied__ = default(global::System.DateTime);

            for (int i = 0; i < length; i++)
            {
                // The case labels are not in numeric order, but each element is still matched by
                // its index: 0 user id, 1 corporation id, 2 time applied, 3 user name, 4 user
                // power, 5 contact id.
                switch (i)
                {
                    case 3:
                        __UserName__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        __UserPower__ = MessagePack.MessagePackBinary.ReadInt64(bytes, offset, out readSize);
                        break;
                    case 5:
                        __ContactId__ = MessagePack.MessagePackBinary.ReadInt64(bytes, offset, out readSize);
                        break;
                    case 0:
                        __UserId__ = MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 1:
                        __CorporationId__ = MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 2:
                        __TimeApplied__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // An index beyond 5 is skipped whole by ReadNextBlock, keeping the offset
                        // aligned for any later elements.
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                offset += readSize;
            }

            // The total consumed, header included, lets the caller continue right after this
            // request.
            readSize = offset - startOffset;

            // The request is created only after all elements are read and is then filled from the
            // locals.
            var ____result = new global::SA.Shared.Logic.Modules.World.Corporations.FullCorporationApplicationRequest();
            ____result.UserName = __UserName__;
            ____result.UserPower = __UserPower__;
            ____result.ContactId = __ContactId__;
            ____result.UserId = __UserId__;
            ____result.CorporationId = __CorporationId__;
            ____result.TimeApplied = __TimeApplied__;
            return ____result;
        }
    }

}
