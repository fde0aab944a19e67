// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Commands
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Maps UpdateBunkerCmd to a three-element MessagePack array: Id (PlanetId) at index 0, Add
    /// (bool) at index 1 and Units at index 2. Reordering the writes or the cases breaks
    /// compatibility with existing data.
    /// </summary>
    public sealed class UpdateBunkerCmdFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Commands.UpdateBunkerCmd>
    {
        /// <summary>
        /// Returns the bytes written. Each member goes through the resolver's formatter for its
        /// declared type, so PlanetId and UnitInfo both need registered formatters or
        /// GetFormatterWithVerify throws.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Commands.UpdateBunkerCmd value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The count 3 must stay equal to the three writes that follow.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Serialize(ref bytes, offset, value.Id, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<bool>().Serialize(ref bytes, offset, value.Add, formatterResolver);
            // Units is declared as IList<UnitInfo>, so the resolver's formatter for the interface
            // type is used, not one for a concrete list class.
            offset += formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.UserLogic.UnitInfo>>().Serialize(ref bytes, offset, value.Units, formatterResolver);
            return offset - startOffset;
        }

        /// <summary>
        /// Any element missing from a short array keeps its default: the default value of PlanetId,
        /// false for Add and null for Units. For example, a two-element array reads Id and Add and
        /// leaves Units null.
        /// </summary>
        public global::SA.Shared.Logic.Commands.UpdateBunkerCmd Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __Id__ = default(global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId);
            var __Add__ = default(bool);
            var __Units__ = default(global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.UserLogic.UnitInfo>);

            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __Id__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Add__ = formatterResolver.GetFormatterWithVerify<bool>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        // Deserializing through the IList formatter returns whatever concrete
                        // collection that formatter builds, so Units should only be relied on as
                        // an IList.
                        __Units__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::SA.Shared.Logic.Storable.UserLogic.UnitInfo>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Elements past index 2 are skipped whole so that the loop and offset stay
                        // aligned.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // The reported size spans the header through the last element.
            readSize = offset - startOffset;

            var ____result = new global::SA.Shared.Logic.Commands.UpdateBunkerCmd();
            ____result.Id = __Id__;
            ____result.Add = __Add__;
            ____result.Units = __Units__;
            return ____result;
        }
    }
}
