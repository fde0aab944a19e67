/*
 * Converts a UserParticipantInfo to and from a MessagePack array of eleven positional elements.
 * The first five, Id, Name, Power, HasStargate and ReportEntityId, are written exactly as
 * NpcParticipantInfoFormatter writes its first five. Indices 5 to 10 add UserId, Level,
 * Corporation, CorporationName, CorporationFlag and AvatarUri. DefenderEspionageReportFormatter
 * asks the resolver for a UserParticipantInfo formatter when it writes its initiator element.
 * Serialize's write order and Deserialize's case numbers define the layout, so both must change
 * together.
 */
#pragma warning disable 618
#pragma warning disable 612

using System;
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Participants
{
    public sealed class UserParticipantInfoFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.Reports.Participants.UserParticipantInfo>
    {

        /// <summary>
        /// Returns the number of bytes written from offset. bytes is by ref because a write may
        /// enlarge the array.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Reports.Participants.UserParticipantInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null participant becomes one nil byte.
            if (value == null) return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            
            var startOffset = offset;
            // Eleven elements. The one-byte fixed header holds counts up to 15, so four more
            // fields fit before a different header call is needed.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 11);
            // These five writes mirror the NPC participant layout at the same indices. Changing
            // their order here breaks that shared shape.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Serialize(ref bytes, offset, value.Id, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Name, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt64(ref bytes, offset, value.Power);
            offset += global::MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.HasStargate);
            offset += formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref bytes, offset, value.ReportEntityId, formatterResolver);
            // UserId and Level are written in MessagePack's compact integer form, at indices 5 and
            // 6.
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.UserId);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Level);
            // Corporation and CorporationName are both strings at indices 7 and 8. Swapping these
            // writes would swap the values on read with no error.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Corporation, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.CorporationName, formatterResolver);
            // The resolver is asked for the formatter of the nullable flag type, so it must have
            // one registered for CorporationFlag? and not only for CorporationFlag.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.CorporationFlag?>().Serialize(ref bytes, offset, value.CorporationFlag, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.AvatarUri, formatterResolver);
            // Total length of the participant, from its header to AvatarUri.
            return offset - startOffset;
        }

        /// <summary>
        /// Reads one participant at offset and reports the total bytes consumed through readSize.
        /// </summary>
        public global::SA.Shared.Logic.Storable.Reports.Participants.UserParticipantInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // The nil marker is one byte.
                readSize = 1;
                return null;
            }
            
            var startOffset = offset;
            // The stored count sets how many elements the loop visits, and any field whose index
            // is not reached keeps its default.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            // The locals are declared in a different order from the indices, which is harmless
            // because assignment goes by case number.
            var __UserId__ = default(int);
            var __Level__ = default(int);
            var __Corporation__ = default(string);
            var __CorporationName__ = default(string);
            var __CorporationFlag__ = default(global::SA.Shared.Logic.Storable.Corporations.CorporationFlag?);
            var __AvatarUri__ = default(string);
            var __Id__ = default(global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId);
            var __Name__ = default(string);
            var __Power__ = default(long);
            var __HasStargate__ = default(bool);
            var __ReportEntityId__ = default(global::System.Guid);
            
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    // Example: a 7-element array fills Id through Level and leaves all three
                    // corporation values and AvatarUri at their defaults.
                    case 5:
                        __UserId__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 6:
                        __Level__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 7:
                        __Corporation__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 8:
                        __CorporationName__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 9:
                        // Read back through the same nullable formatter used in Serialize, so both
                        // sides must resolve the same type.
                        __CorporationFlag__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.CorporationFlag?>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 10:
                        __AvatarUri__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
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
                        // Elements past index 10 are measured and skipped.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Each branch stored its element's length in readSize, and this moves offset to
                // the next element.
                offset += readSize;
            }
            
            readSize = offset - startOffset;
            // The object is built only after every element has been read, then filled from the
            // locals.
            var ____result = new global::SA.Shared.Logic.Storable.Reports.Participants.UserParticipantInfo();
            ____result.UserId = __UserId__;
            ____result.Level = __Level__;
            ____result.Corporation = __Corporation__;
            ____result.CorporationName = __CorporationName__;
            ____result.CorporationFlag = __CorporationFlag__;
            ____result.AvatarUri = __AvatarUri__;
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
