// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Writes BookmarkSlotInfo as a MessagePack array whose positions stand for the fields: 0 is
    /// Id, 1 is Comment, 2 is Type and 3 is PlanetId. Reordering the fields would change how
    /// previously stored bytes are read back.
    /// </summary>
    public sealed class BookmarkSlotInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.UserLogic.BookmarkSlotInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.UserLogic.BookmarkSlotInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The count of 4 must match the four fields written below, and the fields must be
            // written in the index order that Deserialize's cases expect.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 4);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.Id, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Comment, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.Type, formatterResolver);
            // PlanetId is written by whatever formatter the resolver supplies for that type, and
            // its length counts toward the returned total.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Serialize(ref bytes, offset, value.PlanetId, formatterResolver);
            return offset - startOffset;
        }

        /// <summary>
        /// Reads the fields by array position into locals first, then builds the object. A nil
        /// marker gives null with readSize set to 1.
        /// </summary>
        public global::SA.Shared.Logic.Storable.UserLogic.BookmarkSlotInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __Id__ = default(int);
            var __Comment__ = default(string);
            var __Type__ = default(int);
            var __PlanetId__ = default(global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId);

            // The loop runs over the element count found in the data, not over a fixed four. With
            // a length of 2, only Id and Comment are read, and Type and PlanetId keep their
            // default values. With a length of 5, the fifth element is skipped.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __Id__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Comment__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __Type__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __PlanetId__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Positions past 3 are stepped over whole by ReadNextBlock, so extra
                        // elements do not break the read of later values.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Every case sets readSize, whether through the formatter's out argument or
                // through ReadNextBlock, so offset always moves past exactly one element per pass.
                offset += readSize;
            }

            // readSize is set to the full span before the object is built, so the caller can
            // advance past this value.
            readSize = offset - startOffset;

            // The object is built with its parameterless constructor and filled through its
            // property setters. Fields that were absent from the data keep the default values held
            // in the locals.
            var ____result = new global::SA.Shared.Logic.Storable.UserLogic.BookmarkSlotInfo();
            ____result.Id = __Id__;
            ____result.Comment = __Comment__;
            ____result.Type = __Type__;
            ____result.PlanetId = __PlanetId__;
            return ____result;
        }
    }
}
