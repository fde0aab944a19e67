// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Transferable.Corporations
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Reads and writes CorporationMemberInfo as a sixteen-element array. Positions run from 0 for
    /// UserId through 15 for AvatarUrl, and each position is the field's key. Adding a field means
    /// appending a Serialize call, raising the header count, and adding the matching case and
    /// assignment in Deserialize. Inserting a field in the middle would shift every later position,
    /// and payloads from older writers would then fill the wrong properties.
    /// </summary>
    public sealed class CorporationMemberInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Transferable.Corporations.CorporationMemberInfo>
    {
        /// <summary>
        /// Returns the bytes written starting at offset, and a null value is written as a single
        /// nil byte. The buffer is passed by ref because writing may replace it with a larger
        /// array.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Transferable.Corporations.CorporationMemberInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // Sixteen elements exceed the 15 that a one-byte fixed array header can hold. So the
            // general WriteArrayHeader is used here, and for counts from 16 through 65535 it
            // writes a three-byte header. This count must equal the number of Serialize calls that
            // follow, or readers would take the next value's bytes as members of this array.
            offset += global::MessagePack.MessagePackBinary.WriteArrayHeader(ref bytes, offset, 16);
            // From here the call order is the wire layout. Each call adds exactly one element
            // whatever its size, and the resulting index must match the case number used in
            // Deserialize.
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.UserId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.UserName, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.CorporationRank>().Serialize(ref bytes, offset, value.Rank, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.TimeJoined, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.EfficiencyTier, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<long>().Serialize(ref bytes, offset, value.Efficiency, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.AvailableSalary, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.LastSeenNewsId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<long>().Serialize(ref bytes, offset, value.ContactId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<long>().Serialize(ref bytes, offset, value.Power, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<bool>().Serialize(ref bytes, offset, value.CanRequestSalary, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.LastOnline, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.CorporationPermissions>().Serialize(ref bytes, offset, value.Permissions, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.MccLevel, formatterResolver);
            // PlanetId is nullable, so the resolver must supply a formatter for PlanetId? itself.
            // If it has none, GetFormatterWithVerify throws instead of writing anything.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId?>().Serialize(ref bytes, offset, value.PlanetId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.AvatarUrl, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Transferable.Corporations.CorporationMemberInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil marker occupies one byte, so readSize is 1 and no object is built.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // These locals start at their type defaults: 0, false, null or default(DateTime). They
            // keep those values for any position the input does not carry.
            var __UserId__ = default(int);
            var __UserName__ = default(string);
            var __Rank__ = default(global::SA.Shared.Logic.Storable.Corporations.CorporationRank);
            var __TimeJoined__ = default(global::System.DateTime);
            var __EfficiencyTier__ = default(int);
            var __Efficiency__ = default(long);
            var __AvailableSalary__ = default(int);
            var __LastSeenNewsId__ = default(int);
            var __ContactId__ = default(long);
            var __Power__ = default(long);
            var __CanRequestSalary__ = default(bool);
            var __LastOnline__ = default(global::System.DateTime);
            var __Permissions__ = default(global::SA.Shared.Logic.Storable.Corporations.CorporationPermissions);
            var __MccLevel__ = default(int);
            var __PlanetId__ = default(global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId?);
            var __AvatarUrl__ = default(string);

            // Runs over the sender's element count. For example, a 14-element payload fills UserId
            // through MccLevel and leaves PlanetId and AvatarUrl null. An 18-element payload fills
            // all sixteen fields, and positions 16 and 17 are passed over by the default case.
            for (int i = 0; i < length; i++)
            {
                // The array position is the only key, so element i always lands in the field whose
                // case number is i.
                var key = i;
                switch (key)
                {
                    case 0:
                        __UserId__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __UserName__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __Rank__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.CorporationRank>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __TimeJoined__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        __EfficiencyTier__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 5:
                        __Efficiency__ = formatterResolver.GetFormatterWithVerify<long>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 6:
                        __AvailableSalary__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 7:
                        __LastSeenNewsId__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 8:
                        __ContactId__ = formatterResolver.GetFormatterWithVerify<long>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 9:
                        __Power__ = formatterResolver.GetFormatterWithVerify<long>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 10:
                        __CanRequestSalary__ = formatterResolver.GetFormatterWithVerify<bool>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 11:
                        __LastOnline__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 12:
                        __Permissions__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.CorporationPermissions>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 13:
                        __MccLevel__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 14:
                        __PlanetId__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId?>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 15:
                        __AvatarUrl__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    // ReadNextBlock returns the length of the unknown element, including anything
                    // nested inside it. The cursor therefore lands on the next element without
                    // decoding this one.
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Each case sets readSize through its out argument before this shared advance, so
                // offset always points at the next element.
                offset += readSize;
            }

            // The total consumed, header included, is returned through readSize so an enclosing
            // formatter can continue after this member.
            readSize = offset - startOffset;

            // The properties are assigned only after the whole array is read. A payload that
            // throws partway through therefore never yields a half-filled object.
            var ____result = new global::SA.Shared.Logic.Transferable.Corporations.CorporationMemberInfo();
            ____result.UserId = __UserId__;
            ____result.UserName = __UserName__;
            ____result.Rank = __Rank__;
            ____result.TimeJoined = __TimeJoined__;
            ____result.EfficiencyTier = __EfficiencyTier__;
            ____result.Efficiency = __Efficiency__;
            ____result.AvailableSalary = __AvailableSalary__;
            ____result.LastSeenNewsId = __LastSeenNewsId__;
            ____result.ContactId = __ContactId__;
            ____result.Power = __Power__;
            ____result.CanRequestSalary = __CanRequestSalary__;
            ____result.LastOnline = __LastOnline__;
            ____result.Permissions = __Permissions__;
            ____result.MccLevel = __MccLevel__;
            ____result.PlanetId = __PlanetId__;
            ____result.AvatarUrl = __AvatarUrl__;
            return ____result;
        }
    }
}
