/*
 * Writes a PlanetInfoDynamic as a 17-element MessagePack array and reads it back, with each
 * position standing for one property. The first three positions carry PlanetId, Score and
 * TimeStamp, in the same order NpcInfoFormatter uses for its first three. They are followed by
 * owner, corporation, shield and timing details. Strings, DateTime, Guid, the corporation flag,
 * the shield type and PlanetId go through formatters from the resolver, while integers and the
 * boolean use direct writers. Deserialize reads by position into locals and assigns all of them to
 * a new object at the end, so the index of each write in Serialize must match its case in
 * Deserialize.
 */
#pragma warning disable 219
#pragma warning disable 168

namespace MessagePack.Formatters.SA.Shared.Logic.Transferable.GalaxyLogic
{
    using System;
    using MessagePack;


    public sealed class PlanetInfoDynamicFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Transferable.GalaxyLogic.PlanetInfoDynamic>
    {
        
        public PlanetInfoDynamicFormatter()
        {
        }

        /// <summary>
        /// Returns the number of bytes written starting at offset; bytes is passed by reference
        /// because the writers may replace it with a larger buffer.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Transferable.GalaxyLogic.PlanetInfoDynamic value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // A null object becomes a single nil byte, which Deserialize recognises through
                // IsNil and turns back into null.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            // With 17 elements, the count exceeds the 15 that a one-byte fixarray header can
            // express, so the general writer is used; for counts from 16 to 65535 it emits a
            // three-byte array16 header.
            offset += global::MessagePack.MessagePackBinary.WriteArrayHeader(ref bytes, offset, 17);
            // Positions 0 to 2 are PlanetId, Score (a signed 64-bit value) and TimeStamp.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>().Serialize(ref bytes, offset, value.PlanetId, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt64(ref bytes, offset, value.Score);
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.TimeStamp, formatterResolver);
            // UserId and CorporationId are written as 32-bit integers and read back with ReadInt32
            // at positions 3 and 5.
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.UserId);
            // UserName, CorporationName, CorporationTag and AvatarUrl all use the resolver's
            // string formatter, at positions 4, 6, 7 and 16.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.UserName, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.CorporationId);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.CorporationName, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.CorporationTag, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.CorporationFlag>().Serialize(ref bytes, offset, value.CorporationFlag, formatterResolver);
            // Four DateTime values, at positions 2, 9, 11 and 12, share the resolver's DateTime
            // formatter, so all four are encoded the same way.
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.LastDefeatTimeStamp, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.HasStargate);
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.ShieldDisableUTC, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.LastAggressiveActionTime, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.PlanetShieldType>().Serialize(ref bytes, offset, value.ShieldType, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.MccLevel);
            offset += formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref bytes, offset, value.ReportEntityId, formatterResolver);
            // AvatarUrl is the last element, at index 16, which is why the header count is 17.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.AvatarUrl, formatterResolver);

            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Transferable.GalaxyLogic.PlanetInfoDynamic Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The header may be a fixarray, array16 or array32 header; ReadArrayHeader handles
            // each form and sets readSize to the header's byte length.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // Every local starts at its type default and is only replaced when its index is
            // present; for example, an array of 14 elements leaves MccLevel at 0 and AvatarUrl
            // null.
            var __UserId__ = default(int);
            var __UserName__ = default(string);
            var __CorporationId__ = default(int);
            var __CorporationName__ = default(string);
            var __CorporationTag__ = default(string);
            var __CorporationFlag__ = default(global::SA.Shared.Logic.Storable.Corporations.CorporationFlag);
            var __LastDefeatTimeStamp__ = default(global::System.DateTime);
            var __HasStargate__ = default(bool);
            var __ShieldDisableUTC__ = default(global::System.DateTime);
            var __LastAggressiveActionTime__ = default(global::System.DateTime);
            var __ShieldType__ = default(global::SA.Shared.Logic.Storable.Planet.PlanetShieldType);
            var __MccLevel__ = default(int);
            var __ReportEntityId__ = default(global::System.Guid);
            var __AvatarUrl__ = default(string);
            var __PlanetId__ = default(global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId);
            var __Score__ = default(long);
            var __TimeStamp__ = default(global::System.DateTime);

            // Each pass reads exactly one element at offset and adds its size, so the elements are
            // consumed strictly in sequence; a wrong readSize in any case would misalign every
            // later property.
            for (int i = 0; i < length; i++)
            {
                // The order of the cases does not matter; the element index i alone picks the
                // property.
                switch (i)
                {
                    case 3:
                        __UserId__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 4:
                        __UserName__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 5:
                        __CorporationId__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 6:
                        __CorporationName__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 7:
                        __CorporationTag__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 8:
                        __CorporationFlag__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.CorporationFlag>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 9:
                        __LastDefeatTimeStamp__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 10:
                        __HasStargate__ = global::MessagePack.MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    case 11:
                        __ShieldDisableUTC__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 12:
                        __LastAggressiveActionTime__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 13:
                        __ShieldType__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.PlanetShieldType>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 14:
                        __MccLevel__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 15:
                        __ReportEntityId__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 16:
                        __AvatarUrl__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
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
                        // Positions 17 and beyond are skipped whole with ReadNextBlock, so an
                        // array with more than 17 elements still decodes its first 17 and reports
                        // its full length.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // Total size from the header to the end of the last element, reported back so the
            // caller can move past this object.
            readSize = offset - startOffset;

            // The object is created only after the whole array has been read, and all 17
            // properties are then set from the locals.
            var ____result = new global::SA.Shared.Logic.Transferable.GalaxyLogic.PlanetInfoDynamic();
            ____result.UserId = __UserId__;
            ____result.UserName = __UserName__;
            ____result.CorporationId = __CorporationId__;
            ____result.CorporationName = __CorporationName__;
            ____result.CorporationTag = __CorporationTag__;
            ____result.CorporationFlag = __CorporationFlag__;
            ____result.LastDefeatTimeStamp = __LastDefeatTimeStamp__;
            ____result.HasStargate = __HasStargate__;
            ____result.ShieldDisableUTC = __ShieldDisableUTC__;
            ____result.LastAggressiveActionTime = __LastAggressiveActionTime__;
            ____result.ShieldType = __ShieldType__;
            ____result.MccLevel = __MccLevel__;
            ____result.ReportEntityId = __ReportEntityId__;
            ____result.AvatarUrl = __AvatarUrl__;
            ____result.PlanetId = __PlanetId__;
            ____result.Score = __Score__;
            ____result.TimeStamp = __TimeStamp__;
            return ____result;
        }
    }
}

#pragma warning restore 168
#pragma warning restore 219
