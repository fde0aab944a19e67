/*
 * Converts a DefenderEspionageReport to and from a MessagePack array of eight positional elements.
 * TimeCreatedUTC, Id and IsUnread sit at indices 0 to 2, in the same order BattleReportFormatter
 * uses for them. After them come the initiator's UserParticipantInfo, the spied PlanetId, the
 * spied user id and two unit counts. Serialize's write order and Deserialize's case numbers make
 * up the layout, so they must change together.
 */
#pragma warning disable 618
#pragma warning disable 612

using System;
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Flight.Espionage
{
    public sealed class DefenderEspionageReportFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.Reports.Flight.Espionage.DefenderEspionageReport>
    {

        /// <summary>
        /// Writes the report at offset and returns its length in bytes. bytes may be swapped for a
        /// larger array during the writes.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Reports.Flight.Espionage.DefenderEspionageReport value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null report becomes one nil byte.
            if (value == null) return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            
            var startOffset = offset;
            // Eight elements follow, and the count must equal the writes below or a reader will
            // misplace every later field.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 8);
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.TimeCreatedUTC, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Id);
            offset += global::MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.IsUnread);
            // The initiator record occupies a single element however many fields it has inside, so
            // it does not shift the indices of the fields after it.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Participants.UserParticipantInfo>().Serialize(ref bytes, offset, value.InitiatorParticipantInfo, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Serialize(ref bytes, offset, value.SpiedPlanetId, formatterResolver);
            // The remaining ints take MessagePack's shortest integer form, so each uses between 1
            // and 5 bytes depending on its value.
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.SpiedUserId);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.EnemyUnitsCount);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.EnemyDeadUnitsCount);
            return offset - startOffset;
        }

        /// <summary>
        /// Reads one report at offset and reports the total bytes consumed through readSize.
        /// </summary>
        public global::SA.Shared.Logic.Storable.Reports.Flight.Espionage.DefenderEspionageReport Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // The nil marker is one byte long.
                readSize = 1;
                return null;
            }
            
            var startOffset = offset;
            // The stored count drives the loop, so data with fewer than eight elements still
            // reads, and the missing fields keep their defaults.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            var __TimeCreatedUTC__ = default(global::System.DateTime);
            var __Id__ = default(int);
            var __IsUnread__ = default(bool);
            var __InitiatorParticipantInfo__ = default(global::SA.Shared.Logic.Storable.Reports.Participants.UserParticipantInfo);
            var __SpiedPlanetId__ = default(global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId);
            var __SpiedUserId__ = default(int);
            var __EnemyUnitsCount__ = default(int);
            var __EnemyDeadUnitsCount__ = default(int);
            
            // Example: a 6-element array sets everything up to SpiedUserId and leaves
            // EnemyUnitsCount and EnemyDeadUnitsCount at 0.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __TimeCreatedUTC__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Id__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 2:
                        __IsUnread__ = global::MessagePack.MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    case 3:
                        __InitiatorParticipantInfo__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Participants.UserParticipantInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        __SpiedPlanetId__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 5:
                        __SpiedUserId__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 6:
                        __EnemyUnitsCount__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 7:
                        __EnemyDeadUnitsCount__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    default:
                        // Elements past index 7 are skipped by size, so the read still ends
                        // exactly at the array's end.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Each branch left the element's length in readSize, and adding it moves to the
                // next element.
                offset += readSize;
            }
            
            readSize = offset - startOffset;
            // Properties are set only after the whole array has been read, so readSize is already
            // final when the object is built.
            var ____result = new global::SA.Shared.Logic.Storable.Reports.Flight.Espionage.DefenderEspionageReport();
            ____result.TimeCreatedUTC = __TimeCreatedUTC__;
            ____result.Id = __Id__;
            ____result.IsUnread = __IsUnread__;
            ____result.InitiatorParticipantInfo = __InitiatorParticipantInfo__;
            ____result.SpiedPlanetId = __SpiedPlanetId__;
            ____result.SpiedUserId = __SpiedUserId__;
            ____result.EnemyUnitsCount = __EnemyUnitsCount__;
            ____result.EnemyDeadUnitsCount = __EnemyDeadUnitsCount__;
            return ____result;
        }
    }
}

#pragma warning restore 168
#pragma warning restore 414
#pragma warning restore 618
#pragma warning restore 612
