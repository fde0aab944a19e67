/*
 * Converts an edit model for a corporation to an eight-element MessagePack array and back, where
 * position is the key. Four text members come first, followed by a 64-bit minimum power, an
 * approval flag, a region code and a flag. Strings, the region and the flag go through formatters
 * from the resolver, while the number and the boolean are written and read directly. Deserialize
 * collects values into locals by index, skips unknown indexes, and fills a new model only after
 * the whole array has been read. A null model is written as nil and read back as null.
 */
#pragma warning disable 219
#pragma warning disable 168
namespace MessagePack.Formatters.SA.Shared.Logic.Modules.World.Corporations
{
    using MessagePack;

    public sealed class CorporationEditModelFormatter : MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.World.Corporations.CorporationEditModel>
    {

        public CorporationEditModelFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.World.Corporations.CorporationEditModel value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // Writing nil keeps a null model distinguishable from a model whose strings are all
            // null.
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            int startOffset = offset;
            // The count of eight must equal the number of writes below; a reader uses it to know
            // how many elements follow.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 8);
            // Name, Tag, Description and Bulletin occupy positions 0 to 3 in this order, and
            // Deserialize relies on exactly this order.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Name, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Tag, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Description, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Bulletin, formatterResolver);
            // MinPower is written with the library's 64-bit writer and read back with ReadInt64 at
            // position 4, so its type must stay a long on both sides.
            offset += global::MessagePack.MessagePackBinary.WriteInt64(ref bytes, offset, value.MinPower);
            offset += global::MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.RequiresRequestApproval);
            // RegionCode and Flag are handed to the resolver; the Flag formatter refuses nil, so
            // its position must always hold an array.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Parameters.GameParameters.Regions>().Serialize(ref bytes, offset, value.RegionCode, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.CorporationFlag>().Serialize(ref bytes, offset, value.Flag, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Modules.World.Corporations.CorporationEditModel Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil marker yields a null model and one byte consumed, mirroring the null branch of
            // Serialize.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The loop runs over the count stored in the data, so an older six-element array still
            // decodes and leaves RegionCode and Flag at their defaults.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            string __Name__ = default(string);
            string __Tag__ = default(string);
            string __Description__ = default(string);
            string __Bulletin__ = default(string);
            // Defaults make a missing MinPower read as 0 and a missing RequiresRequestApproval
            // read as false.
            long __MinPower__ = default(long);
            bool __RequiresRequestApproval__ = default(bool);
            global::SA.Shared.Logic.Parameters.GameParameters.Regions __RegionCode__ = default(global::SA.Shared.Logic.Parameters.GameParameters.Regions);
            global::SA.Shared.Logic.Storable.Corporations.CorporationFlag __Flag__ = default(global::SA.Shared.Logic.Storable.Corporations.CorporationFlag);

            for (int i = 0; i < length; i++)
            {
                // Indexes 0 to 7 map to Name, Tag, Description, Bulletin, MinPower,
                // RequiresRequestApproval, RegionCode and Flag, the same order Serialize writes.
                switch (i)
                {
                    case 0:
                        __Name__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Tag__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __Description__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __Bulletin__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        // ReadInt64 reports through readSize how many bytes the integer took, and
                        // that size advances the offset below.
                        __MinPower__ = MessagePack.MessagePackBinary.ReadInt64(bytes, offset, out readSize);
                        break;
                    case 5:
                        __RequiresRequestApproval__ = MessagePack.MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    case 6:
                        __RegionCode__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Parameters.GameParameters.Regions>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 7:
                        __Flag__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.CorporationFlag>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // An index of 8 or more is a member this formatter does not know;
                        // ReadNextBlock returns its full size so it is skipped without being
                        // decoded.
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                offset += readSize;
            }

            // The total covers the header plus every element, skipped ones included, so the caller
            // lands just after this model.
            readSize = offset - startOffset;

            // Properties are assigned only once all elements are read, so an exception while
            // decoding never leaves a half-built model behind.
            var ____result = new global::SA.Shared.Logic.Modules.World.Corporations.CorporationEditModel();
            ____result.Name = __Name__;
            ____result.Tag = __Tag__;
            ____result.Description = __Description__;
            ____result.Bulletin = __Bulletin__;
            ____result.MinPower = __MinPower__;
            ____result.RequiresRequestApproval = __RequiresRequestApproval__;
            ____result.RegionCode = __RegionCode__;
            ____result.Flag = __Flag__;
            return ____result;
        }
    }

}
