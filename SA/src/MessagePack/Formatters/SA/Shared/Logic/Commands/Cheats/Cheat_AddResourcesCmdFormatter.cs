/*
 * Converts a Cheat_AddResourcesCmd to and from a one-element MessagePack array whose only element
 * is its Resources value. The value is encoded by whatever formatter the resolver supplies for
 * Resources, and Serialize and Deserialize must both use index 0 for it. Deserialize skips
 * elements past index 0, and an empty array leaves Resources at its default.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Cheats;
using SA.Shared.Logic.Storable.UserLogic;


namespace MessagePack.Formatters.SA.Shared.Logic.Commands.Cheats
{
    public sealed class Cheat_AddResourcesCmdFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Commands.Cheats.Cheat_AddResourcesCmd>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Commands.Cheats.Cheat_AddResourcesCmd value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            int startOffset = offset;
            // One element, so the one-byte fixed array header is enough.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // The nested formatter writes Resources at the current offset and returns how many
            // bytes it used. Adding that count is what places anything written after this array
            // correctly.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.Resources>().Serialize(ref bytes, offset, value.Resources, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Commands.Cheats.Cheat_AddResourcesCmd Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }
            
            int startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            // Resources keeps this default when the array has no element 0.
            global::SA.Shared.Logic.Storable.UserLogic.Resources __Resources__ = default(global::SA.Shared.Logic.Storable.UserLogic.Resources);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        // The nested Deserialize sets readSize to the full size of the Resources
                        // encoding, so the loop moves past all of it and not just its first byte.
                        __Resources__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.Resources>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Extra elements are skipped whole so that offset stays aligned.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                offset += readSize;
            }

            // Becomes the total bytes consumed for this command, from the nil check point onward.
            readSize = offset - startOffset;
            return new global::SA.Shared.Logic.Commands.Cheats.Cheat_AddResourcesCmd
            {
                Resources = __Resources__
            };
        }
    }
}
