/*
 * Writes an NpcInfo as a ten-element MessagePack array and reads it back, with each element's
 * position deciding which property it belongs to. Serialize writes the properties in index order 0
 * to 9, and Deserialize maps each index back to the same property, so the two methods must change
 * together. PlanetId, DateTime, Guid and the faction and type values go through formatters taken
 * from the resolver, while numbers and the flag use MessagePackBinary writers directly.
 * Deserialize fills locals first and builds the object only at the end, so a shorter array leaves
 * the remaining properties at their defaults and a longer one has its extra elements skipped.
 */
#pragma warning disable 219
#pragma warning disable 168

namespace MessagePack.Formatters.SA.Shared.Logic.Transferable.GalaxyLogic
{
    using System;
    using MessagePack;


    public sealed class NpcInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Transferable.GalaxyLogic.NpcInfo>
    {

        public NpcInfoFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Transferable.GalaxyLogic.NpcInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // A fixarray header holds up to 15 elements in one byte, so the count of 10 fits; more
            // than 15 elements would need the general header that PlanetInfoDynamicFormatter uses.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 10);
            // Indices 0 to 2 are PlanetId, Score and TimeStamp, and this position is what the
            // reader's cases 0 to 2 expect.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Serialize(ref bytes, offset, value.PlanetId, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt64(ref bytes, offset, value.Score);
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.TimeStamp, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Serialize(ref bytes, offset, value.SolarId, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Level);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction>().Serialize(ref bytes, offset, value.Faction, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.NpcType>().Serialize(ref bytes, offset, value.NpcType, formatterResolver);
            // ShowingPriority is written as an unsigned 16-bit value and read back with
            // ReadUInt16, so its range is 0 to 65535.
            offset += global::MessagePack.MessagePackBinary.WriteUInt16(ref bytes, offset, value.ShowingPriority);
            offset += formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref bytes, offset, value.NpcId, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.IsDestroyed);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Transferable.GalaxyLogic.NpcInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // readSize holds the header length at this point; inside the loop it is reused for
            // each element's size, and at the end it is overwritten with the total.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // Locals start at their type defaults, so any property whose index lies beyond the
            // received array length keeps that default; for example, an array of 9 elements leaves
            // IsDestroyed false.
            var __SolarId__ = default(global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId);
            var __Level__ = default(int);
            var __Faction__ = default(global::SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction);
            var __NpcType__ = default(global::SA.Shared.Logic.Modules.World.GalaxyLogic.NpcType);
            var __ShowingPriority__ = default(ushort);
            var __NpcId__ = default(global::System.Guid);
            var __IsDestroyed__ = default(bool);
            var __PlanetId__ = default(global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId);
            var __Score__ = default(long);
            var __TimeStamp__ = default(global::System.DateTime);

            for (int i = 0; i < length; i++)
            {
                // The cases are listed out of numeric order, but only the value of i matters: the
                // switch picks the property for position i, so case 0 still reads the first
                // element.
                switch (i)
                {
                    case 3:
                        __SolarId__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        __Level__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 5:
                        __Faction__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 6:
                        __NpcType__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.NpcType>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 7:
                        __ShowingPriority__ = global::MessagePack.MessagePackBinary.ReadUInt16(bytes, offset, out readSize);
                        break;
                    case 8:
                        __NpcId__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 9:
                        __IsDestroyed__ = global::MessagePack.MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    case 0:
                        __PlanetId__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Score__ = global::MessagePack.MessagePackBinary.ReadInt64(bytes, offset, out readSize);
                        break;
                    case 2:
                        __TimeStamp__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Indices 10 and above have no property here. ReadNextBlock returns the
                        // size of the whole element, including any nested content, so the offset
                        // stays aligned for the next one.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // readSize now spans from the array header to the end of the last element.
            readSize = offset - startOffset;

            // Every property is assigned from the locals, including those whose elements were
            // absent, so missing elements show up as defaults.
            var ____result = new global::SA.Shared.Logic.Transferable.GalaxyLogic.NpcInfo();
            ____result.SolarId = __SolarId__;
            ____result.Level = __Level__;
            ____result.Faction = __Faction__;
            ____result.NpcType = __NpcType__;
            ____result.ShowingPriority = __ShowingPriority__;
            ____result.NpcId = __NpcId__;
            ____result.IsDestroyed = __IsDestroyed__;
            ____result.PlanetId = __PlanetId__;
            ____result.Score = __Score__;
            ____result.TimeStamp = __TimeStamp__;

            return ____result;
        }
    }
}

#pragma warning restore 168
#pragma warning restore 219
