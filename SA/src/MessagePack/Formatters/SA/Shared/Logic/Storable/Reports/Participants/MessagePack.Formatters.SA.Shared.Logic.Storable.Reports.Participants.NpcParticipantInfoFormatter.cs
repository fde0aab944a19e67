/*
 * Converts an NpcParticipantInfo to and from a MessagePack array of eight positional elements.
 * Indices 0 to 4 hold Id, Name, Power, HasStargate and ReportEntityId, the same leading layout
 * that UserParticipantInfoFormatter writes. Indices 5 to 7 hold Level, Faction and NpcType.
 * Deserialize maps each index back through a switch whose case numbers must track the write order
 * in Serialize.
 */
#pragma warning disable 618
#pragma warning disable 612

using System;
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Participants
{
    public sealed class NpcParticipantInfoFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.Reports.Participants.NpcParticipantInfo>
    {

        /// <summary>
        /// Returns the bytes written from offset. bytes may be replaced by a larger array as values
        /// are appended.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Reports.Participants.NpcParticipantInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null participant is stored as a single nil byte.
            if (value == null) return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            
            var startOffset = offset;
            // Eight elements follow. Adding a field means raising this count and adding a matching
            // case in Deserialize.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 8);
            // Id goes through the PlanetId formatter rather than a plain integer write, so its
            // bytes are whatever that formatter produces.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Serialize(ref bytes, offset, value.Id, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Name, formatterResolver);
            // Power is written as 64-bit and read back with ReadInt64, so values beyond the int
            // range survive the round trip.
            offset += global::MessagePack.MessagePackBinary.WriteInt64(ref bytes, offset, value.Power);
            offset += global::MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.HasStargate);
            offset += formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref bytes, offset, value.ReportEntityId, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Level);
            // Faction and NpcType are encoded by the resolver's formatters for those types, at
            // indices 6 and 7.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction>().Serialize(ref bytes, offset, value.Faction, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.NpcType>().Serialize(ref bytes, offset, value.NpcType, formatterResolver);
            // Length of the whole participant, from its header to its last element.
            return offset - startOffset;
        }

        /// <summary>
        /// Reads one participant at offset and reports the total bytes consumed through readSize.
        /// </summary>
        public global::SA.Shared.Logic.Storable.Reports.Participants.NpcParticipantInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // The nil marker is one byte.
                readSize = 1;
                return null;
            }
            
            var startOffset = offset;
            // The stored element count, which may be smaller or larger than eight.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            // The locals are declared in a different order from the indices. That does not matter,
            // because each one is assigned only by its case number.
            var __Level__ = default(int);
            var __Faction__ = default(global::SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction);
            var __NpcType__ = default(global::SA.Shared.Logic.Modules.World.GalaxyLogic.NpcType);
            var __Id__ = default(global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId);
            var __Name__ = default(string);
            var __Power__ = default(long);
            var __HasStargate__ = default(bool);
            var __ReportEntityId__ = default(global::System.Guid);
            
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    // The case order differs from the index order, but each value lands by its
                    // number alone. Index 5 is Level, as the write order in Serialize confirms.
                    case 5:
                        __Level__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 6:
                        __Faction__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 7:
                        __NpcType__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.NpcType>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 0:
                        __Id__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Name__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __Power__ = global::MessagePack.MessagePackBinary.ReadInt64(bytes, offset, out readSize);
                        break;
                    case 3:
                        __HasStargate__ = global::MessagePack.MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    case 4:
                        __ReportEntityId__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Indices from 8 upward are skipped by size, keeping offset on element
                        // boundaries.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // readSize from the branch just taken moves offset past that element.
                offset += readSize;
            }
            
            readSize = offset - startOffset;
            // Missing indices leave their fields at defaults, for example a null Name when the
            // array has only one element.
            var ____result = new global::SA.Shared.Logic.Storable.Reports.Participants.NpcParticipantInfo();
            ____result.Level = __Level__;
            ____result.Faction = __Faction__;
            ____result.NpcType = __NpcType__;
            ____result.Id = __Id__;
            ____result.Name = __Name__;
            ____result.Power = __Power__;
            ____result.HasStargate = __HasStargate__;
            ____result.ReportEntityId = __ReportEntityId__;
            return ____result;
        }
    }
}

#pragma warning restore 168
#pragma warning restore 414
#pragma warning restore 618
#pragma warning restore 612
